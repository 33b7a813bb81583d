/*
 * Defines the scene contract GameManager drives: init loads content on a background thread,
 * initSound runs when the scene takes over, action and paint run each frame, and destroy precedes
 * unloading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using drarira.animation;
using drarira.effect;
using drarira.util;
using drarira.graphics;
using drarira.game_object;
using drarira.xna_component;
using drarira.input;
using drarira.posteffect;
using drarira.sound;

namespace drarira.canvas
{
    public abstract class GameCanvas
    {
        public abstract void init(ContentManager content);
        public abstract void initSound();
        public abstract void action();
        public abstract void paint();
        public abstract void destroy();
    }
}
