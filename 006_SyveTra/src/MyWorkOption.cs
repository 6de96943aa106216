/*
 * Holds the workspace display and interaction settings as public fields with defaults, such as
 * snap tolerance 8 and selection tolerance 6. OptionForm loads these into its controls and writes
 * the user's edits back.
 */
using QUADATIA.GIS;
using System.Windows.Forms;
namespace SyveTra
{
    public class MyWorkOption
    {
        public bool tmpSnap = false;
        public bool ShowToolBar = true;
        public bool ShowBirdEye = true;
        public bool ShowArrow = true;
        public bool ShowScale = true;
        public bool NeedSnap = true;
        public bool ShowVertexCoordWhileSnaped = false;
        public byte SnapSense = 8;
        public ShowCoordStyle ShowCoordStyle = ShowCoordStyle.DegreeFM;
        public byte SelectSense = 6;
        /// <summary>
        /// Neither unit field has an initializer, so both start at their enum's default value.
        /// </summary>
        public AreaUnit AreaUnit;
        public LengthUnit LenUnit;
        public bool ShowDrawBar = true;
        public bool ShowProWhenMouseHover = true;
    }
}
