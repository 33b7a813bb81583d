/*
 * GamePosition whose getPos returns the public pos field unchanged.
 */
using Microsoft.Xna.Framework;

namespace drarira.util
{
    public class EasyGamePosition:GamePosition
    {
        public Vector2 pos;

        public Vector2 getPos()
        {
            return pos;
        }
    }
}
