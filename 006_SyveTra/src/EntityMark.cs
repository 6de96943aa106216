/*
 * Pairs an integer entity ID with a string mark as a plain value struct.
 */
namespace SyveTra
{
    public struct EntityMark
    {
        public int EntityID;
        public string Mark;
    }
}
