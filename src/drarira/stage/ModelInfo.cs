/*
 * Data record for a placed model: rotation, movement direction, speed, scale and alpha are
 * OldStateValue animations, alongside a plain name, camera distance, billboard flag and position;
 * it holds no update logic.
 */
using Microsoft.Xna.Framework;

namespace drarira.stage
{
    public class ModelInfo
    {
        public OldStateValue rotateX = new OldStateValue();
        public OldStateValue rotateY = new OldStateValue();
        public OldStateValue rotateZ = new OldStateValue();
        public OldStateValue moveRotateX = new OldStateValue();
        public OldStateValue moveRotateY = new OldStateValue();
        public OldStateValue moveRotateZ = new OldStateValue();
        public OldStateValue moveSpeed = new OldStateValue();
        public OldStateValue scale = new OldStateValue();
        public string modelName;
        public OldStateValue alpha = new OldStateValue();
        public float cameraLen;
        public bool billboardFlag;
        public Vector3 pos;
    }
}
