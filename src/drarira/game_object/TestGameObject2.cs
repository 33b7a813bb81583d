/*
 * Test object using the player_bullet animation and a 40 by 40 box bounding, moving 18 units
 * toward smaller Y on each move.
 */
using System;
using drarira.image;

namespace drarira.game_object
{
public class TestGameObject2 : GameObject
{
    public override void init(GameObjectInfo info)
    {
        info.image.init("player_bullet", GameImage.ImageDiv.Animation, 0);
        info.bounding.div = Bounding.BOX;
        info.bounding.w = 40;
        info.bounding.h = 40;
    }

    protected override void move(GameObjectInfo info)
    {
        info.pos.Y -= 18;
    }

    public override Boolean death(GameObjectInfo info)
    {
        return true;
    }
}
}
