/*
 * Hosts the game loop. The constructor reads config.txt into GameManager settings and sizes the
 * window. Initialize installs a window-message hook and hands the device, content and window to
 * GameManager along with the title scene. Each Update and Draw then forwards to GameManager.action
 * and GameManager.paint, and Draw also measures frames per second over one-second windows for the
 * title bar. An exception in the graphics setup, Initialize, Update or Draw writes a log file,
 * shows a message and exits. HookProc runs on the native message path and relies on the static
 * hookProc and prevProc set in Initialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;  
using System;
using drarira.canvas;
using drarira.util;
using drarira.effect;
using drarira.graphics;
using drarira.game_object;
using drarira.input;
using drarira.xna_component;
using drarira.posteffect;
using drarira.sound;

namespace kimigamitahikari3
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Held in a static field so the delegate stays reachable while native code keeps the
        /// function pointer made from it; if it were collected, the window's message calls would
        /// land on freed code.
        /// </summary>
        private static WndProc hookProc;
        /// <summary>
        /// Handler that was in place before HookProc was installed; HookProc forwards every message
        /// it doesn't swallow to it.
        /// </summary>
        private static IntPtr prevProc;

        /// <summary>
        /// Hands a message to a saved window procedure; HookProc uses it to pass messages on to
        /// prevProc.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr CallWindowProc(
            IntPtr lpPrevWndFunc, IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The 32-bit entry point; Initialize uses it when IntPtr.Size isn't 8 and SetWindowLongPtr
        /// otherwise.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetWindowLong(
            IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLongPtr(
            IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(
            IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static Game1 instance;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        PrimitiveBatch pBatch;
        StateValue val = new StateValue();

        //テクスチャの宣言
        Texture2D backTex;
        Texture2D bulletTex;
        Texture2D pTex;

        int mouseIndex1 = -1;
        int mouseIndex2 = -1;

        /// <summary>
        /// Length in seconds of each FPS sampling window in Draw.
        /// </summary>
        float updateInterval = 1;
        /// <summary>
        /// Frames per second measured over the last window; it stays 60 until the first window
        /// ends.
        /// </summary>
        public float fps = 60;
        bool mousePress = false;
        float elapseTime = 0;
        float timeSinceLastUpdate = 0;
        int framecount = 0;

        /// <summary>
        /// Peak EffectManager statistics within the current FPS window: Draw resets them when a
        /// window ends and raises them with Math.Max after each frame.
        /// </summary>
        int effectCount = 0;
        int effectDrawCount = 0;
        int effectVertexCount = 0;

        /// <summary>
        /// Remembers that Space was already down, so holding the key sets reloadFlag only once.
        /// </summary>
        bool spaceFlag = false;
        public static StreamWriter logger;

        public Game1()
        {
            // Defaults are set before config.txt is read, so a key missing from the file, or a
            // missing file, leaves these values in place.
            GameManager.useBloomFlag = true;
            GameManager.useHatSwitch = false;
            GameManager.controllerAllowance = 500;
            GameManager.manualSelectController = false;
            GameManager.controllerIndex = 0;
            GameManager.windowMode = true;
            GameManager.keyConfigB1 = 0;
            GameManager.keyConfigB2 = 1;
            GameManager.keyConfigB3 = 2;
            GameManager.keyConfigB4 = 3;
            GameManager.keyConfigB5 = 4;

            // Registering the code-page provider makes GetEncoding("Shift_JIS") available on .NET
            // Core and later, where only a few encodings are built in; without it the read throws
            // and the outer catch keeps every default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                string[] lines = File.ReadAllLines("config.txt", System.Text.Encoding.GetEncoding("Shift_JIS"));
                foreach (string line in lines)
                {
                    // Matching is by substring on the whole line: a line naming use_bloom with a 0
                    // anywhere in it, as in "use_bloom = 0" or "use_bloom = 10", turns bloom off.
                    if (line.IndexOf("use_bloom") != -1 && line.IndexOf("0") != -1)
                    {
                        GameManager.useBloomFlag = false;
                    }
                    // Same rule with 1: the flag turns on when the line names the key and contains
                    // a 1 anywhere.
                    if (line.IndexOf("use_hatswitch") != -1 && line.IndexOf("1") != -1)
                    {
                        GameManager.useHatSwitch = true;
                    }
                    if (line.IndexOf("manual_select_controller") != -1 && line.IndexOf("1") != -1)
                    {
                        GameManager.manualSelectController = true;
                    }
                    // The value is everything after the first '=', trimmed and parsed;
                    // "controller_allowance = 300" sets 300, while a number outside 0–1000 or text
                    // that fails to parse keeps the default 500.
                    if (line.IndexOf("controller_allowance") != -1)
                    {
                        try
                        {
                            int t = line.IndexOf("=");
                            if (t != -1)
                            {
                                string temp = line.Substring(t + 1, line.Length - (t + 1));
                                int v = Int32.Parse(temp.Trim());
                                if (v >= 0 && v <= 1000)
                                {
                                    GameManager.controllerAllowance = v;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Parsed like controller_allowance but accepting 0 through 15; anything else
                    // leaves index 0.
                    if (line.IndexOf("controller_index") != -1)
                    {
                        try
                        {
                            int t = line.IndexOf("=");
                            if (t != -1)
                            {
                                string temp = line.Substring(t + 1, line.Length - (t + 1));
                                int v = Int32.Parse(temp.Trim());
                                if (v >= 0 && v <= 15)
                                {
                                    GameManager.controllerIndex = v;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // A 0 anywhere on a line naming use_window_mode makes the IsFullScreen setting
                    // below choose full screen.
                    if (line.IndexOf("use_window_mode") != -1 && line.IndexOf("0") != -1)
                    {
                        GameManager.windowMode = false;
                    }
                    if (line.IndexOf( "button_index") != -1 )
                    {
                        try
                        {
                            // The single character right after "button_index" picks the slot, so
                            // "button_index2 = 7" stores 7 in keyConfigB3; a non-digit there
                            // throws and the line is skipped, and slots other than 0–4 change
                            // nothing.
                            int index = Int32.Parse(line.Substring(line.IndexOf("button_index") + "button_index".Length, 1));
                            int t = line.IndexOf("=");
                            if (t != -1)
                            {
                                string temp = line.Substring(t + 1, line.Length - (t + 1));
                                int v = Int32.Parse(temp.Trim());
                                if (index == 0)
                                {
                                    GameManager.keyConfigB1 = v;
                                }
                                else if (index == 1)
                                {
                                    GameManager.keyConfigB2 = v;
                                }
                                else if (index == 2)
                                {
                                    GameManager.keyConfigB3 = v;
                                }
                                else if (index == 3)
                                {
                                    GameManager.keyConfigB4 = v;
                                }
                                else if (index == 4)
                                {
                                    GameManager.keyConfigB5 = v;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            try
            {
                // The GraphicsDeviceManager is created in the constructor so the framework can
                // build the device before Initialize; the preferred size and full-screen choice
                // set here apply then.
                graphics = new GraphicsDeviceManager(this);

                Content.RootDirectory = "Content";
                graphics.PreferredBackBufferWidth = 1280;
                graphics.PreferredBackBufferHeight = 720;

                graphics.IsFullScreen = !GameManager.windowMode;
            }
            catch (Exception e)
            {
                // Only the stack trace is written, and it replaces any earlier file of this name.
                File.WriteAllText("Constoractor_err.log", e.StackTrace);
                MessageBox.Show("ご迷惑おかけしております。初期化に失敗いたしました。[1]");
                Exit();
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            try
            {
                // The hook uses user32 calls, so it is installed only on Windows; elsewhere
                // messages reach the window unchanged.
                if (OperatingSystem.IsWindows())
                {
                hookProc = new WndProc(HookProc);
                // Swaps the window's message handler for HookProc and keeps the old one in
                // prevProc; the pointer-width check chooses the 64-bit or 32-bit user32 call.
                prevProc = (IntPtr.Size == 8 ? SetWindowLongPtr(this.Window.Handle, (-4), Marshal.GetFunctionPointerForDelegate(hookProc)) : (IntPtr)SetWindowLong(this.Window.Handle, (-4), (int)Marshal.GetFunctionPointerForDelegate(hookProc)));
                }

                // Passes the play-area rectangle (x 163, y 38, 580 by 680) and the title scene;
                // GameManager.init sizes its shooting render target from 580×680 and starts the
                // title scene's load through next.
                GameManager.init(163, 38, 580, 680, new TitleCanvas(), this.Content, this.GraphicsDevice, this.Window, this.Services, this.graphics);
                GameObjectManager.initStart();
                GameObjectManager.reload();

                // base.Initialize also triggers LoadContent, so SoundManager.init runs after
                // GameManager is set up.
                base.Initialize();
            }
            catch (Exception e)
            {
                File.WriteAllText("Initialize_err.log", e.StackTrace);
                MessageBox.Show("ご迷惑おかけしております。初期化に失敗いたしました。[2]");
                Exit();
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Runs from base.Initialize, after GameManager.init has already started the first
            // scene's load thread.
            SoundManager.init(true);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            try
            {
                KeyboardState key = Keyboard.GetState();
                // Edge detection: reloadFlag is raised on the frame Space goes down, not on frames
                // it stays held; releasing the key re-arms it.
                if (key.IsKeyDown(Keys.Space))
                {
                    if (spaceFlag == false)
                    {
                        GameManager.reloadFlag = true;
                        spaceFlag = true;
                    }
                }
                else
                {
                    spaceFlag = false;
                }
                // Scene logic, input polling and scene-change sequencing all run inside
                // GameManager.action.
                GameManager.action();

                base.Update(gameTime);
            }
            catch (Exception e)
            {
                printErrlog("Update", "game_err.log", e);
                MessageBox.Show("ご迷惑おかけしております。エラーが発生いたしました。[1]");
                Exit();
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Seconds since the previous Draw; at 60 Hz a one-second window collects about 60
            // frames.
            elapseTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            timeSinceLastUpdate += elapseTime;
            framecount++;

            // Once more than a second has built up, fps = frames / seconds, e.g. 61 frames over
            // 1.01 s gives about 60.4; subtracting the interval instead of zeroing carries the
            // remainder into the next window.
            if (timeSinceLastUpdate > updateInterval)
            {
                fps = (float) framecount / timeSinceLastUpdate;
                framecount = 0;
                timeSinceLastUpdate -= updateInterval;
                // The title shows GameManager.fps formatted to one decimal.
                Window.Title = "君が見た光３ [FPS: " + String.Format("{0:F1}", GameManager.fps) + "]";
                effectCount = 0;
                effectDrawCount = 0;
                effectVertexCount = 0;
            }
            try
            {
                // The effect counters are read after painting so they cover this frame's work.
                GameManager.paint();
                base.Draw(gameTime);
                effectCount = Math.Max(effectCount, EffectManager.effectCount);
                effectDrawCount = Math.Max(effectDrawCount, EffectManager.drawCount);
                effectVertexCount = Math.Max(effectVertexCount, EffectManager.vertexCount);
            }
            catch (Exception e)
            {
                printErrlog("Update", "game_err.log", e);
                MessageBox.Show("ご迷惑おかけしております。エラーが発生いたしました。[2]");
                Exit();
            }
        }


        static IntPtr HookProc(
            IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            switch (msg)
            {
                case 0x112: // WM_SYSCOMMAND
                    // The low four bits of wParam are masked off before comparing, so every
                    // variant of these two commands is caught.
                    if ((wParam.ToInt32() & 0xFFF0) == 0xF170 || // SC_MONITORPOWER
                        (wParam.ToInt32() & 0xFFF0) == 0xF140) // SC_SCREENSAVE
                    {
                        // Returning without calling the previous handler means the system never
                        // acts on the command, so the display stays on and the screensaver doesn't
                        // start while the game runs.
                        return (System.IntPtr)0; // 何もせず終了
                    }
                    break;
            }
            // Every other message goes to the handler saved in prevProc, so normal window behavior
            // is kept.
            return CallWindowProc(prevProc, hWnd, msg, wParam, lParam);
        }
        #region logger

        /// <summary>
        /// The header overwrites the file and the stack trace is appended, so each error replaces
        /// the previous log instead of adding to it.
        /// </summary>
        private void printErrlog(string m, string path, Exception e)
        {
            string str = "";
            str += "発生メソッド : " + m + "\n";
            str += "DATE : " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\n";
            str += "VERSION : " + GameManager.VERSION + "\n";
            str += "\n======================================\n\n";
            System.IO.File.WriteAllText(path, str);
            System.IO.File.AppendAllText(path, e.StackTrace);
        }

        /// <summary>
        /// Does nothing while logger is null; flushing after each line keeps the text on disk even
        /// if the process ends abruptly.
        /// </summary>
        public static void log(string msg)
        {
            if (logger != null)
            {
                logger.WriteLine(msg);
                logger.Flush();
            }
        }
        #endregion
    }
}
