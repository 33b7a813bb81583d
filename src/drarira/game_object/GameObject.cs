using System;
using drarira.canvas;
using drarira.script;
#if WINDOWS || XBOX
#else
using CustomAndroid;
using drarira.bgm;
#endif


namespace drarira.game_object
{
public abstract class GameObject
{
    public abstract void init(GameObjectInfo info);
    protected abstract void move(GameObjectInfo info);
    public abstract Boolean death(GameObjectInfo info);

    public void action(GameObjectInfo info)
    {
        for (int i = info.oldPos.Length - 1; i > 0; i--) {
            info.oldPos[i].X = info.oldPos[i-1].X;
            info.oldPos[i].Y = info.oldPos[i-1].Y;
        }
        
        info.oldPos[0].X = info.pos.X;
        info.oldPos[0].Y = info.pos.Y;
        
        if (info.oldPosSize < info.oldPos.Length)
            info.oldPosSize++;
        
        
        if (info.movingFlag && info.moverInfo != null)
            info.movingFlag = info.moverInfo.action();
        
        move(info);
        info.count++;
        info.image.frame++;
        for (int i = 0; i < info.childBackImageFlag; i++) {
            info.childBackImage[i].frame++;
        }
        for (int i = 0; i < info.childImageFlag; i++) {
            info.childImage[i].frame++;
        }
        
    }

    /**
     * デリートするかどうか.物体同士がぶつかった判定とは関係ない.
     */
    public virtual Boolean isDeath(GameObjectInfo info)
    {
        if (info.bossFlag) {
            if (info.hp <= 0)
                return true;
        } else {
            if (info.hp <= 0 && !info.hackingFlag)
                return true;
        }
        if (info.outCount < 0) {
            int ENGAGE = 20;
            if (info.pos.X + info.image.width / 2f + ENGAGE < 0 ||
                info.pos.X - info.image.width / 2f - ENGAGE > GameManager.width ||
                info.pos.Y + info.image.height / 2f + ENGAGE < 0 ||
                info.pos.Y - info.image.height / 2f - ENGAGE > GameManager.height)
            {
                if (info.screenDeathFlag)
                    return true;
                info.outCount = 120;
            }
        } else {
            int ENGAGE = 10;
            if (info.pos.X + info.image.width / 2f + ENGAGE > 0 &&
                info.pos.X - info.image.width / 2f - ENGAGE < GameManager.width &&
                info.pos.Y + info.image.height / 2f + ENGAGE > 0 &&
                info.pos.Y - info.image.height / 2f - ENGAGE < GameManager.height)
            {
                info.outCount = -1;
            } else {
                info.outCount--;
                if (info.outCount == 0) {
                    info.outCount = -1;
                    return true;
                }
            }
        }
        return false;
    }
}
} // end of namespace.
