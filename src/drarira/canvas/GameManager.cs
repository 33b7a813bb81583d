/*
 * A static hub owns the device, content managers, render targets, effect managers, input devices
 * and cameras, and it runs scene changes as a state machine over changeEffectFlag. init builds all
 * of this once and calls next with the first scene. next records the target scene and starts a
 * background thread on runInit, which waits for the fade-out, destroys the old scene and loads the
 * new one while action keeps effects ticking. action and paint, called each frame from the game
 * loop, advance the fade-out, wait, fade-in and normal states; initFlag and changeEffectFlag are
 * shared by the two threads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using drarira.animation;
using drarira.effect;
using drarira.graphics;
using drarira.game_object;
using drarira.xna_component;
using drarira.input;
using drarira.posteffect;
using drarira.util;
using drarira.sound;

namespace drarira.canvas
{
    public class GameManager
    {
        public const string VERSION = "0.0.1";

        /// <summary>
        /// Scene-change states: NONE runs the scene, OUT fades to white, WAIT shows only effects
        /// until loading ends, and IN fades the white away while the new scene runs; the "init"
        /// change skips OUT and goes from WAIT to NONE.
        /// </summary>
        public const int CHANGE_EFFECT_NONE = 0;
        public const int CHANGE_EFFECT_IN = 1;
        public const int CHANGE_EFFECT_OUT = 2;
        public const int CHANGE_EFFECT_WAIT = 3;
        public const string ANIMATION_TEX_NAME = "game_image_tex_";

        public const int LEFT = 0;
        public const int CENTER = 1;
        public const int RIGHT = 2;

        /// <summary>
        /// Play-area rectangle from init; width and height size shootingOffScreen.
        /// </summary>
        public static int width = 0;
        public static int height = 0;
        public static int x = 0;
        public static int y = 0;
        public static float fps = 60;
        public enum RenderTarget
        {
            Null,
            Shooting,
            OffScreen
        }

        public enum ShakeTarget
        {
            Shooting,
            OffScreen
        }

        public static AnimationManager animationManager = new AnimationManager();

        /// <summary>
        /// True from next until runInit finishes loading the new scene; action's WAIT state swaps
        /// scenes only once it is false.
        /// </summary>
        public static bool initFlag = false;
        public static GameCanvas canvas;
        public static GameCanvas nextCanvas;
        /// <summary>
        /// Read by the loader thread in runInit and written by action on the game thread.
        /// </summary>
        public static int changeEffectFlag = CHANGE_EFFECT_NONE;
        public static string effectDiv;

        /// <summary>
        /// Viewport size taken in init, used for offScreen, for centering and for the full-screen
        /// white overlay.
        /// </summary>
        public static float screenWidth = 0;
        public static float screenHeight = 0;

        public static bool masterContentInitFlag = false;

        /// <summary>
        /// Content loaded through masterContent persists across scenes; canvasContent is replaced
        /// on every scene change.
        /// </summary>
        public static ContentManager masterContent;
        public static ContentManager canvasContent;
        public static GraphicsDevice graphicsDevice;
        public static GameWindow window;
        public static GameServiceContainer services;
        public static GraphicsDeviceManager graphicsDeviceManager;
        public static SpriteBatch spriteBatch;
        public static SpriteFont mcNormalFont;

        public static VertexEffectManager lowVertexEffectManager = new VertexEffectManager();
        public static VertexEffectManager lowBloomVertexEffectManager = new VertexEffectManager();
        public static VertexEffectManager highVertexEffectManager = new VertexEffectManager();
        public static VertexEffectManager outsideEffectManager = new VertexEffectManager();

        public static VertexEffectManager backgroundEffectManager = new VertexEffectManager();

        /// <summary>
        /// Fade counter: it rises from 0 during OUT and falls from effectTimeIn during IN.
        /// </summary>
        private static int effectCnt = 0;
        private static int effectTimeIn = 20;
        private static int effectTimeOut = 20;

        /// <summary>
        /// offScreen is screen-sized and receives the scene image that paint then draws to the back
        /// buffer; shootingOffScreen is play-area sized.
        /// </summary>
        public static RenderTarget2D offScreen;
        public static RenderTarget2D shootingOffScreen;
        public static Texture2D offTex;

        public static KeyboardInputDevice keyboardInputDevice;
        public static WinPadInputDevice winPadInputDevice;

        public static Camera fullScreenCamera;
        public static Camera shootingCamera;

        /// <summary>
        /// Game1's constructor sets several of these from config.txt before init runs.
        /// </summary>
        public static bool manualSelectController = true;
        public static int controllerIndex = 1;
        public static bool windowMode = true;
        public static bool useBloomFlag;
        public static bool useBackGround = false;
        public static bool useDirectInput = false;
        public static bool useHatSwitch = false;
        public static int controllerAllowance;
        public static bool useTweet = false;
        public static string twetterAccessToken = "";
        public static string twetterAccessTokenSecret = "";

        /// <summary>
        /// VeldariaRandom backed by System.Random, passed to EffectManager.load for every effect
        /// file. randInt(min, max) excludes max, and randFloat(min, max) maps [0, 1) onto [min,
        /// max), so 0.5 with 2 and 6 gives 4.
        /// </summary>
        public class OtherRandom : VeldariaRandom
        {
            private Random random = new Random();
            public float randFloat()
            {
                return (float)random.NextDouble();
            }

            public float randFloat(float max)
            {
                return (float)(random.NextDouble() * max);
            }

            public float randFloat(float min, float max)
            {
                return (float)((random.NextDouble() * (max - min)) + min);
            }

            public int randInt()
            {
                return random.Next();
            }

            public int randInt(int max)
            {
                return random.Next(max);
            }

            public int randInt(int min, int max)
            {
                return random.Next(min, max);
            }
        }

        public static VeldariaRandom effectRandom = new OtherRandom();
        public static GameRandom gameRandom = new GameRandom();

        /// <summary>
        /// Button indexes from config.txt; init passes them to winPadInputDevice.config.
        /// </summary>
        public static int keyConfigB1;
        public static int keyConfigB2;
        public static int keyConfigB3;
        public static int keyConfigB4;
        public static int keyConfigB5;
        public static bool reloadFlag = false;

        /// <summary>
        /// shakeOffscreen is stepped in action's NONE state and offsets the offScreen draw in
        /// paint.
        /// </summary>
        public static Shake shakeOffscreen = new Shake();
        public static Shake shakeShooting = new Shake();

        public static void init(int x, int y, int w, int h, GameCanvas initCanvas, ContentManager content, GraphicsDevice graphicsDevice, GameWindow window, GameServiceContainer services, GraphicsDeviceManager graphicsDeviceManager)
        {
            width = w;
            height = h;
            GameManager.x = x;
            GameManager.y = y;
            GameManager.masterContent = content;
            GameManager.graphicsDevice = graphicsDevice;
            GameManager.window = window;
            GameManager.services = services;
            GameManager.graphicsDeviceManager = graphicsDeviceManager;

            Viewport viewport = graphicsDevice.Viewport;
            screenWidth = viewport.Width;
            screenHeight = graphicsDevice.Viewport.Height;

            // The shooting target takes the play-area size (580×680 from Game1), the other target
            // the full viewport.
            shootingOffScreen = new RenderTarget2D(graphicsDevice, width, height);
            offScreen = new RenderTarget2D(graphicsDevice, (int)screenWidth, (int)screenHeight);
            spriteBatch = new SpriteBatch(graphicsDevice);

            effectCnt = 0;

            ResourceManager.getInstance().contentMainManager = content;
            ResourceManager.getInstance().readContent("main/", "main/anime", "main/model", ResourceManager.Div.MAIN);
            
            animationManager.loadAnimationImage("Content/anime/" + ANIMATION_TEX_NAME + "conf.xml");
            animationManager.loadAnimationData("Content/anime/" + "animation_conf.xml");
            animationManager.animationFileName = ANIMATION_TEX_NAME;

            Sprite2D.init(graphicsDevice, masterContent, screenWidth, screenHeight);

            ShockBlurEffect.init(graphicsDevice, masterContent, width, height);
            WaveEffect.init(graphicsDevice, masterContent, screenWidth, screenHeight);

            EffectManager.init();
            EffectManager.animationManager = animationManager;
            // Capacities are 500000 for the low, low-bloom and high managers and 100000 for
            // background and outside, all in ADD mode.
            lowVertexEffectManager.init(graphicsDevice, screenWidth, screenHeight, 500000, VertexEffectManager.DrawMode.ADD);
            lowBloomVertexEffectManager.init(graphicsDevice, screenWidth, screenHeight, 500000, VertexEffectManager.DrawMode.ADD);
            highVertexEffectManager.init(graphicsDevice, screenWidth, screenHeight, 500000, VertexEffectManager.DrawMode.ADD);
            backgroundEffectManager.init(graphicsDevice, screenWidth, screenHeight, 100000, VertexEffectManager.DrawMode.ADD);
            outsideEffectManager.init(graphicsDevice, screenWidth, screenHeight, 100000, VertexEffectManager.DrawMode.ADD);

            lowVertexEffectManager.createVertexManagerData("maru001", 20000);
            lowVertexEffectManager.createVertexManagerData("maru002", 200000);
            lowVertexEffectManager.createVertexManagerData("maru04", 20000);
            lowVertexEffectManager.createVertexManagerData("ring02", 20000);
            lowVertexEffectManager.createVertexManagerData("ring02_r", 20000);
            lowVertexEffectManager.createVertexManagerData("white", 20000);
            lowVertexEffectManager.createVertexManagerData("wave", 20000);

            EffectManager.addVertexEffectManager(lowVertexEffectManager);
            EffectManager.addVertexEffectManager(highVertexEffectManager);
            EffectManager.addVertexEffectManager(outsideEffectManager);
            EffectManager.addVertexEffectManager(backgroundEffectManager);
            EffectManager.addVertexEffectManager(lowBloomVertexEffectManager);
            EffectManager.addVertexEffectManager(lowBloomVertexEffectManager);

            // Every file under Content/effect, subfolders included, is loaded as an effect
            // template and registered.
            String[] files = System.IO.Directory.GetFiles("Content/effect/", "*", System.IO.SearchOption.AllDirectories);

            foreach (string file in files)
            {
                EffectRootTemplate effect = EffectManager.load(file, effectRandom);
                EffectManager.regist(effect);
            }

            {float Kyori = (float)(360 / Math.Tan(22.5/90 * Math.PI / 2));//透視射影とアフィン射影が一致する位置
            {Vector3 cameraPosition = new Vector3(0, 0, Kyori);
            {Vector3 target = new Vector3(0, 0, -Kyori);
            // Kyori above is 360 / tan(π/8) ≈ 869.1, since 22.5/90·π/2 = π/8, which is half the
            // 45° field of view passed here; with the camera at +Kyori looking toward -Kyori, a
            // 720-unit-tall span at z = 0 exactly fills the view vertically. Near and far planes
            // are 1 and 500000.
            fullScreenCamera = new Camera(cameraPosition, target, Vector3.Up, (float)(45.0 * System.Math.PI / 180.0), screenWidth, screenHeight, 1, 500000, true);
            // Only these three managers get this camera; the background and low-bloom managers are
            // not given one here.
            lowVertexEffectManager.camera = fullScreenCamera;
            highVertexEffectManager.camera = fullScreenCamera;
            outsideEffectManager.camera = fullScreenCamera;
            keyboardInputDevice = new KeyboardInputDevice();
            winPadInputDevice = new WinPadInputDevice();
            
            InputManager.regist(keyboardInputDevice);
            InputManager.regist(winPadInputDevice);
            winPadInputDevice.config(keyConfigB1, keyConfigB2, keyConfigB3, keyConfigB4, keyConfigB5);
            masterContentInitFlag = false;
            gameRandom.reset();
            // Starts the first scene with the "init" change, which skips the fade-out.
            next(initCanvas, "init");}}}
        }

        public static void next(GameCanvas nextCanvas, string effectDiv)
        {
            // initFlag is raised before the loader thread starts, so action can't swap in a scene
            // that isn't loaded yet.
            initFlag = true;
            effectCnt = 0;
            GameManager.effectDiv = effectDiv;
            GameManager.nextCanvas = nextCanvas;
            effectTimeIn = 20;
            effectTimeOut = 20;
            // "init" clears all effects and goes straight to WAIT; "stage1" fades in over 200
            // frames; any other name uses 20 frames each way.
            if (effectDiv == "init")
            {
                EffectManager.deleteAll(0);
                changeEffectFlag = CHANGE_EFFECT_WAIT;
            }
            else if (effectDiv == "stage1")
            {
                effectTimeIn = 200;
                effectTimeOut = 20;
                changeEffectFlag = CHANGE_EFFECT_OUT;
            }
            else
            {
                changeEffectFlag = CHANGE_EFFECT_OUT;
            }
            // Loading runs on a background thread so action and paint keep running and effects
            // keep animating in WAIT; IsBackground lets the process exit without waiting for it.
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(runInit));
            thread.IsBackground = true;
            thread.Start();
        }

        public static void runInit()
        {
            // Polls until action ends the fade-out, so the old scene isn't destroyed while it is
            // still being drawn; for "init" the state is already WAIT and the loop exits at once.
            while (changeEffectFlag == CHANGE_EFFECT_OUT)
            {
                System.Threading.Thread.Sleep(10);
            }
            // Null only for the first scene; otherwise the old scene is destroyed and everything
            // it loaded through canvasContent is unloaded.
            if (canvas != null)
            {
                canvas.destroy();
                canvasContent.Unload();
            }
            // A fresh ContentManager per scene keeps scene assets separate from masterContent.
            canvasContent = new ContentManager(services, "Content");
            gameRandom.reset();
            nextCanvas.init(canvasContent);
            // Cleared last so action only sees a fully initialized scene.
            GameManager.initFlag = false;
        }
        

        public static void action()
        {
            // Input is polled in every state, transitions included.
            InputManager.input();
            if (changeEffectFlag == CHANGE_EFFECT_OUT)
            {
                SoundManager.update();

                // Integer division: with effectTimeOut 20, 255 / 20 is 12, so the test first
                // passes once effectCnt reaches 22 (12 × 22 = 264).
                if ((255 / effectTimeOut) * effectCnt >= 255)
                {
                    //nextカウバスする前に、 強制でエフェクトを消してからやる必要がありそうだなぁっと思って、このバグを解消 5522013 未確認
                    EffectManager.deleteAll(0);
                    changeEffectFlag = CHANGE_EFFECT_WAIT;
                    // Starting the counter at effectTimeIn makes the fade-in begin fully white.
                    effectCnt = effectTimeIn;
                }
                else
                {
                    effectCnt++;
                }
            }
            else if (changeEffectFlag == CHANGE_EFFECT_WAIT)
            {
                // Until the loader thread clears initFlag only effects are stepped; after that the
                // new scene takes over, its sound is set up, and the effects left from the wait go
                // to deleteAll(30).
                if (!initFlag)
                {
                    canvas = nextCanvas;
                    canvas.initSound();
                    if (effectDiv == "init")
                    {
                        changeEffectFlag = GameManager.CHANGE_EFFECT_NONE;
                    }
                    else
                    {
                        changeEffectFlag = GameManager.CHANGE_EFFECT_IN;
                    }
                    EffectManager.deleteAll(30);
                }
                else
                {
                    EffectManager.action();
                }
            }
            else if (changeEffectFlag == CHANGE_EFFECT_IN)
            { 
                SoundManager.update();
                // The scene runs during the fade-in; the state becomes NONE on the frame after
                // effectCnt reaches 0.
                if (effectCnt > 0)
                {
                    effectCnt--;
                }
                else
                {
                    changeEffectFlag = GameManager.CHANGE_EFFECT_NONE;
                }
                canvas.action();
            }
            else
            {
                SoundManager.update();
                if (shakeOffscreen.activeFlag)
                {
                    shakeOffscreen.action();
                }

                 canvas.action();
            }
        }
        public static void paint()
        {
            if (changeEffectFlag == CHANGE_EFFECT_OUT)
            {
                // During fade-out the scene keeps drawing to offScreen, which is shown under a
                // white overlay whose alpha is 12 × effectCnt for the 20-frame fade, reaching 252
                // at effectCnt 21 and held at 255 after that.
                paintSub();
                Sprite2D.begin(3);
                offTex = offScreen;
                Sprite2D.drawImage(offTex, screenWidth / 2, screenHeight / 2);
                Sprite2D.end();

                Sprite2D.begin(Sprite2D.DrawMode.MIX);
                byte alpha = 255;;
                if ((255 / effectTimeOut) * effectCnt < 255)
                {
                    alpha = (byte)((255 / effectTimeOut) * effectCnt);
                }
                Sprite2D.drawImage(ResourceManager.getInstance().getTexture("white"), screenWidth / 2, screenHeight / 2, 0, 0, screenWidth, screenHeight, 0, 0, 0, alpha);
                Sprite2D.end();
            }
            else if (changeEffectFlag == CHANGE_EFFECT_WAIT)
            {
                // While the next scene loads, the screen is cleared and only effects are drawn
                // through lowVertexEffectManager.
                graphicsDevice.Clear(Color.Black);
                lowVertexEffectManager.begin();

                EffectManager.paint();

                lowVertexEffectManager.end();
                Sprite2D.begin(1);
                Sprite2D.end();
            }
            else if (changeEffectFlag == CHANGE_EFFECT_IN)
            {
                paintSub();
                Sprite2D.begin(3);
                offTex = offScreen;
                Sprite2D.drawImage(offTex, screenWidth / 2, screenHeight / 2);
                Sprite2D.end();

                // The guard uses integer division and the alpha uses float: for effectTimeIn 200,
                // 255 / 200 is 1, so the guard holds while effectCnt > 0, and alpha is 1.275 ×
                // effectCnt, 255 at 200 falling to 1 at 1. With effectTimeIn above 255 the guard's
                // quotient is 0 and no overlay is drawn.
                if (effectCnt > 0 && (255 / effectTimeIn) * effectCnt > 0)
                {
                    Sprite2D.begin(Sprite2D.DrawMode.MIX);
                    byte alpha = 255;
                    if (((255f / effectTimeIn) * effectCnt) <= 255)
                    {
                        alpha = (byte)((255f / effectTimeIn) * effectCnt);
                    }
                    Sprite2D.drawImage(ResourceManager.getInstance().getTexture("white"), screenWidth / 2, screenHeight / 2, 0, 0, screenWidth, screenHeight, 0, 0, 0, alpha);
                    Sprite2D.end();
                }
            }
            else
            {
                paintSub();
                Sprite2D.begin(3);
                offTex = offScreen;
                // The back buffer is cleared before the scene image is drawn, so edges uncovered
                // by a shake offset show black.
                graphicsDevice.Clear(Color.Black);

                if (shakeOffscreen.activeFlag)
                {
                    Sprite2D.drawImage(offTex, screenWidth / 2 + shakeOffscreen.x, screenHeight / 2 + shakeOffscreen.y);
                }
                else
                {
                    Sprite2D.drawImage(offTex, screenWidth / 2, screenHeight / 2);
                }
                Sprite2D.end();
            }
        }

        /// <summary>
        /// canvas.paint may bind a target through setRenderTarget; resetting to null makes the
        /// following Sprite2D draws land on the back buffer.
        /// </summary>
        private static void paintSub()
        {
            canvas.paint();
            graphicsDevice.SetRenderTarget(null);
        }

        public static void setRenderTarget(RenderTarget renderTarget)
        {
            if (renderTarget == RenderTarget.Null)
            {
                graphicsDevice.SetRenderTarget(null);
            }
            else if (renderTarget == RenderTarget.Shooting)
            {
                graphicsDevice.SetRenderTarget(shootingOffScreen);
            }
            else if (renderTarget == RenderTarget.OffScreen)
            {
                graphicsDevice.SetRenderTarget(offScreen);
            }
        }

        /// <summary>
        /// RenderTarget2D is a Texture2D, so the targets are returned directly; Null gives null.
        /// </summary>
        public static Texture2D getRenderTargetTexture(RenderTarget renderTarget)
        {
            if (renderTarget == RenderTarget.Shooting)
            {
                return shootingOffScreen;
            }
            else if (renderTarget == RenderTarget.OffScreen)
            {
                return offScreen;
            }
            return null;
        }

        /// <summary>
        /// Shooting restarts shakeShooting and any other target restarts shakeOffscreen, both from
        /// offset (0, 0).
        /// </summary>
        public static void shake(int count, float lowPow, float maxPow, int time, ShakeTarget target)
        {
            if (target == ShakeTarget.Shooting)
            {
                shakeShooting.init(0, 0, count, lowPow, maxPow, time);
            }
            else
            {
                shakeOffscreen.init(0, 0, count, lowPow, maxPow, time);
            }
        }
        /// <summary>
        /// Clearing activeFlag stops the offscreen shake at once: action stops stepping it and
        /// paint draws without the offset.
        /// </summary>
        public static void stopShake(ShakeTarget target)
        {
            if (target == ShakeTarget.Shooting)
            {
                shakeShooting.activeFlag = false;
            }
            else
            {
                shakeOffscreen.activeFlag = false;
            }
        }
    }
}
