/*
 * Holds a text label with its center, angle and entity id; the three-argument constructor keeps
 * the given center object itself.
 */
namespace ZenroLor
{
    public class XText
    {
        public float Angle;
        public XCoord Center = new XCoord();
        public int EntityID;
        public string Text = "";

        public XText ()
        {
        }

        public XText (XCoord center, string text, float angle)
        {
            Center = center;
            Text = text;
            Angle = angle;
        }
    }
}
