/*
 * These xUnit checks write effect templates as XML to a temporary file, then load and register
 * them through EffectManager the way the game does. Each test starts the effect with
 * EffectManager.effect, advances its root one frame, and inspects the first emitter's children.
 * The constructor gets the shared Game1 and clears GameObjectManager before every test. Helpers
 * build the XML: value makes a mode-3 element with a fixed startVal, zero writes mode-1 elements
 * explicitly, and node wraps a typed EffectTemplateNode around its children.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using drarira.canvas;
using drarira.effect;
using drarira.game_object;
using Xunit;

// 効果ファイルをゲームと同じく EffectManager.load で読み、EffectManager.effect で出して 1 フレーム動かす
public class EffectTests
{
    /// <summary>
    /// A point emitter with life 1 and speed in mode 1; the emitters under test spawn it as their
    /// particle.
    /// </summary>
    const string LEAF = "<EffectTemplateNode xsi:type=\"EffectPointEmitterTemplate\"><name>leaf</name><speed><mode>1</mode></speed><life>1</life></EffectTemplateNode>";

    public EffectTests()
    {
        TheGame.get();
        GameObjectManager.clear();
    }

    static string value(string name, int v)
    {
        return "<" + name + "><mode>3</mode><startVal>" + v + "</startVal></" + name + ">";
    }

    // 使い回しの EffectData に前の値が残らないよう、読む値は 0 でも書く
    static string zero(params string[] names)
    {
        string s = "";
        foreach (string name in names)
        {
            s += "<" + name + "><mode>1</mode></" + name + ">";
        }
        return s;
    }

    static string node(string type, string body, string children)
    {
        return "<EffectTemplateNode xsi:type=\"" + type + "\"><childList>" + children + "</childList><name>n</name>" + body + "</EffectTemplateNode>";
    }

    static EffectHandle play(string name, string child, string field, GameObjectHandle target)
    {
        // The file and the root's name element both use name, and the same name is passed to
        // EffectManager.effect below, so they must agree.
        string path = Path.Combine(Path.GetTempPath(), name + ".xml");
        File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><EffectRootTemplate xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><childList>"
            + child + "</childList><fieldList>" + field + "</fieldList><name>" + name + "</name>" + zero("speed") + "</EffectRootTemplate>");
        EffectManager.regist(EffectManager.load(path, GameManager.effectRandom));
        File.Delete(path);
        return EffectManager.effect(name, 0, 0, 0, Vector3.Zero, target);
    }

    // 1 フレーム動かして最初の子 (放出器) を返す
    static EffectData act(EffectHandle h)
    {
        EffectData root = EffectManager.getEffectData(h);
        root.action();
        // Only the first child is returned, so each test puts its emitter first in the root's
        // childList.
        return root.childList[0];
    }

    [Fact]
    public void ballAndCircleEmittersTurnByAllThreeRotationsAndKeepOutwardDirectionsUnderRandomSpread()
    {
        foreach (string type in new string[] { "Ball", "Circle" })
        {
            string e = "emitter" + type;
            // The emitter fields are prefixed with emitterBall or emitterCircle. The template sets
            // radius 50, rotations of 90 about Y and Z, 0 about X, and a random direction spread
            // of 10.
            EffectData emitter = act(play("test_" + type, node("Effect" + type + "EmitterTemplate", zero("speed") + "<life>1</life><emitterInterval>1</emitterInterval>" + value("emitterCount", 1)
                + "<emitterOutsideFlag>true</emitterOutsideFlag><emitterDirectionDiv>3</emitterDirectionDiv><emitterRandomDFlag>true</emitterRandomDFlag>" + value("emitterRandomD", 10)
                + zero("emitterRotateX", "emitterRotateY", "emitterRotateZ") + value(e + "R", 50) + zero(e + "RotateX") + value(e + "RotateY", 90) + value(e + "RotateZ", 90) + zero(e + "Angle"), LEAF),
                "", GameObjectHandle.Null));
            EffectData child = emitter.childList[0];
            // Measured from the emitter's own local position, so where the emitter sits does not
            // enter the check.
            Vector3 offset = child.rapidPos - emitter.localRapidPos;
            Assert.Equal(50, Math.Abs(offset.Z), 2);//Z 軸と X 軸に 90 度ずつ回すと (1,0,0) は Z 軸へ
            Assert.True(Vector3.Dot(child.initD, Vector3.Normalize(offset)) > 0.95f, type + " " + child.initD);//外向きから ±5 度
        }
    }

    [Fact]
    public void rotationIsInheritedByTheRotateSettingNotTheDirectionSetting()
    {
        // The child's rotateR is 10 and the parent's is 20. With rotateExtendDiv 1 on the parent,
        // the child's local X is expected to be their sum, 30.
        string child = node("EffectPointEmitterTemplate", value("rotateR", 10) + zero("rotateX", "rotateY", "rotateZ", "speed") + "<directionExtendDiv>1</directionExtendDiv><rotateFlag>true</rotateFlag><life>1</life>", "");
        EffectData emitter = act(play("test_rotate", node("EffectPointEmitterTemplate", value("rotateR", 20) + zero("rotateX", "rotateY", "rotateZ", "speed")
            + "<directionExtendDiv>1</directionExtendDiv><rotateFlag>true</rotateFlag><rotateExtendDiv>1</rotateExtendDiv><life>1</life><emitterInterval>1</emitterInterval>" + value("emitterCount", 1)
            + zero("emitterRotateX", "emitterRotateY", "emitterRotateZ"), child), "", GameObjectHandle.Null));
        Assert.Equal(30, emitter.childList[0].localPos.X, 3);//親の半径 20 を引き継ぐ
    }

    [Fact]
    public void goalChildAimsAtTheGoalFromWhereTheTargetHasMoved()
    {
        // Created at screen position (200, 300). Its handle is passed as the effect's target, and
        // the test later moves target.pos before the first frame.
        GameObjectInfo target = GameObjectManager.create("TestGameObject", 200, 300, 1, 1, GameObjectManager.createEnemyInfo());
        string child = node("EffectPointEmitterTemplate", zero("directionX", "directionY", "directionZ", "speed") + "<directionFlag>true</directionFlag><goalRapidFlag>true</goalRapidFlag><targetFlag>true</targetFlag><life>1</life>", "");
        EffectHandle h = play("test_goal", node("EffectPointEmitterTemplate", zero("directionX", "directionY", "directionZ", "speed") + "<directionFlag>true</directionFlag><directionExtendDiv>1</directionExtendDiv><life>1</life><emitterInterval>1</emitterInterval>"
            + value("emitterCount", 1) + zero("emitterRotateX", "emitterRotateY", "emitterRotateZ"), child),
            "<EffectTemplateNode xsi:type=\"EffectFieldGoalTemplate\"><name>goal</name></EffectTemplateNode>", target.getHandle());
        h.setGoal(0, -50, 0);//出した所の 50 下 (3D の y は上向き)
        target.pos.Y += 100;//効果の付いた対象が画面の下へ 100 動いたので、ゴールは真上
        Vector3 d = act(h).childList[0].initD;
        Assert.Equal(0, d.X, 3);
        Assert.Equal(1, d.Y, 3);
    }
}
