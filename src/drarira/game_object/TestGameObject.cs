/*
 * Test object that shifts by (-0.5, +0.1) on each move and spawns a TestGameObject2 at (100, 200)
 * once every 90 moves.
 */
using System;
using Microsoft.Xna.Framework;
using drarira.script;

namespace drarira.game_object
{
public class TestGameObject : GameObject
{
    public override void init(GameObjectInfo info)
    {
    }

    protected override void move(GameObjectInfo info)
    {
        info.pos.X += -0.5f;
        info.pos.Y += 0.1f;
        info.iVal[0]++;
        // True when iVal[0] is 80, 170, 260 and so on.
        if (info.iVal[0] % (30*3) == 30*3-10) {
            GameObjectManager.create("TestGameObject2", 100, 200, 1, 1, GameObjectManager.createEnemyInfo());
		}
    }

    public override Boolean death(GameObjectInfo info)
    {
        return true;
    }
}
}
