/*
 * Plays sounds loaded once from every .xnb file in Content/sound: sound effects keep one instance
 * per name in seList, and a single music track lives in bgm with a remaining play count. update
 * must run every frame for counted music to repeat and end; stopAll stops and disposes every
 * instance currently held.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using drarira.canvas;

namespace drarira.sound
{
    // 効果音(SE)とBGM。音は Content/sound/<名前>.xnb
    public static class SoundManager
    {
        public static Dictionary<string, SoundEffect> soundList = new Dictionary<string, SoundEffect>();
        // 名前ごとに鳴らしているSE
        public static Dictionary<string, SoundEffectInstance> seList = new Dictionary<string, SoundEffectInstance>();
        public static SoundEffectInstance bgm;
        public static string bgmName;
        // BGMの残り再生回数（0は無限ループ）
        public static int bgmLoop;

        // loadFlag: 全部の音を読む（起動時）。キャンバスに入るたびに鳴っている音を止める
        public static void init(bool loadFlag)
        {
            if (loadFlag)
            {
                // The folder is read relative to the working directory; the file name without
                // extension becomes both the dictionary key and the content asset name.
                foreach (string file in Directory.GetFiles("Content/sound/", "*.xnb"))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    soundList[name] = GameManager.masterContent.Load<SoundEffect>("sound/" + name);
                }
            }
            stopAll();
        }

        // restartFlag: 鳴っている同じSEを止めて頭から鳴らす。falseなら鳴り終わるまで鳴らさない（ボイス等）
        public static void playSE(string name, bool restartFlag = true)
        {
            SoundEffectInstance se;
            if (seList.TryGetValue(name, out se))
            {
                // A playing instance is kept only when restartFlag is false; in every other case
                // it is stopped, disposed and replaced, so at most one instance per name exists.
                if (se.State == SoundState.Playing && !restartFlag)
                {
                    return;
                }
                se.Stop();
                se.Dispose();
                seList.Remove(name);
            }
            seList[name] = play(name, false, 1f);
        }

        // loop: 再生回数（0は無限ループ）。restartFlag は playSE と同じ
        public static void playSound(string name, int loop, bool restartFlag, float volume = 1f)
        {
            // A different name, a stopped track or restartFlag true always restarts from the
            // beginning.
            if (bgm != null && bgmName == name && bgm.State == SoundState.Playing && !restartFlag)
            {
                return;
            }
            stopSound();
            bgm = play(name, loop == 0, volume);
            bgmName = name;
            bgmLoop = loop;
        }

        private static SoundEffectInstance play(string name, bool loopFlag, float volume)
        {
            // The dictionary indexer throws KeyNotFoundException for a name that was not loaded.
            SoundEffectInstance instance = soundList[name].CreateInstance();
            instance.IsLooped = loopFlag;
            instance.Volume = volume;
            instance.Play();
            return instance;
        }

        public static void stopSound()
        {
            if (bgm != null)
            {
                bgm.Stop();
                bgm.Dispose();
                bgm = null;
            }
            bgmName = null;
            bgmLoop = 0;
        }

        public static void stopAll()
        {
            stopSound();
            foreach (SoundEffectInstance se in seList.Values)
            {
                se.Stop();
                se.Dispose();
            }
            seList.Clear();
        }

        // 毎フレーム：BGMが鳴り終わったら残り回数だけ鳴らし直す
        public static void update()
        {
            if (bgm != null && bgm.State == SoundState.Stopped)
            {
                // With loop 3 the track plays, then the count drops to 2 and it plays again, to 1
                // and plays again, to 0 and stops, three plays in all; loop 0 sets IsLooped, so
                // that instance does not reach Stopped here.
                if (--bgmLoop > 0)
                {
                    bgm.Play();
                }
                else
                {
                    stopSound();
                }
            }
        }
    }
}
