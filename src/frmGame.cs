/*
 * Runs the game on a form that renders through an EGL window surface with OpenGL ES. tmrDraw
 * invalidates the form, and OnPaint calls DrawGLScene, then swaps buffers. tmrMove_Tick advances
 * each Egg, scores catches against catchPos, counts misses, tunes speed and egg count, schedules
 * the bunny and spawns eggs. tmrEggDrop_Tick retires the crack sprite after a miss. The buttons
 * set catchPos, toggle sound, speed and pause, and btnStart resets state and starts the timers.
 * The static eggLocations and glhOffset are shared with Egg and EggDrop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Reflection;
using OpenGLES;
using CustomControls;

namespace Eggs
{
    public partial class frmGame : Form
    {
        /// <summary>
        /// Eggs in flight, drawn each frame and advanced by tmrMove_Tick; btnStart replaces it with
        /// an empty list.
        /// </summary>
        public List<Egg> EggList = new List<Egg>();
        /// <summary>
        /// Indices of eggs that finished during the current move tick. It is filled inside the loop
        /// and emptied after it, so removals never disturb the loop's indexing.
        /// </summary>
        private List<int> DeleteList = new List<int>();
        /// <summary>
        /// Upper bound on the size of EggList; a tick adds at most one egg while the count is below
        /// it.
        /// </summary>
        private int maxEggsPerGame = 1;

        public enum ObjectPos
        {
            UpLeft,
            DownLeft,
            UpRight,
            DownRight,
        }

        private ObjectPos catchPos;
        /// <summary>
        /// Holds at most one crack sprite, and a new miss replaces it. tmrEggDrop_Tick dereferences
        /// it, so the drop timer is enabled only where this is set.
        /// </summary>
        private EggDrop eggDrop;
        public static Rectangle GameArea;
        /// <summary>
        /// Shared with Egg and indexed by (int)ObjectPos. A default entry lets Egg's constructor
        /// take that position. btnStart clears the whole array.
        /// </summary>
        public static Point[] eggLocations = new Point[20];
        private bool gameStarted;
        /// <summary>
        /// Set once the newest life icon stops blinking; each miss clears it.
        /// </summary>
        private bool lifeSolid;
        /// <summary>
        /// Set by each catch and cleared by the first speed-up it allows, so a score resting on a
        /// multiple of 25 speeds the game only once.
        /// </summary>
        private bool addNew;
        /// <summary>
        /// True while the bunny shows; misses then cost half a life.
        /// </summary>
        private bool bunny;
        public static bool onMute = false;
        private int points;
        /// <summary>
        /// A double because misses while the bunny shows cost 0.5. Drawing truncates it, so 1.5
        /// shows one icon, and 3 or more ends the game.
        /// </summary>
        private double livesLost;
        /// <summary>
        /// Move ticks since the last miss. The newest life icon is drawn on even counts until
        /// lifeSolid is set.
        /// </summary>
        private int flashCount;

        private SoundPlayer mSoundPlayerDrop;
        private SoundPlayer mSoundPlayerCatch;
        private SoundPlayer mSoundPlayerEndGame;

        #region OpenGLEs
        private EGLDisplay myDisplay;
        private EGLSurface mySurface;
        private EGLContext myContext;
        private GlyphRun Score;
        private OpenGLFont _font;

        /// <summary>
        /// Indexed in ObjectPos order (UpLeft, DownLeft, UpRight, DownRight), matching the loads in
        /// LoadTextures.
        /// </summary>
        private Texture[] Catcher = new Texture[4];
        private Texture Background, BunnyTexture, EggTexture;
        private Texture[] life = new Texture[3];
        /// <summary>
        /// Divisor for the designed pixel positions: 2 by default, 1 when the client area is 480
        /// wide. Example: 560 / 2 = 280.
        /// </summary>
        private int VGAMultiplier = 2;

        #region Background
        /// <summary>
        /// Top of the orthographic projection's y range: 6 units, or 7.5 on the two screen sizes
        /// handled in the constructor.
        /// </summary>
        float screenWidth = 6f;
        /// <summary>
        /// A 5 by 6 unit quad around the origin. DrawGLScene centres it at (2.5, 3 + glhOffset), so
        /// it spans x 0 to 5.
        /// </summary>
        float[] background = { 
			-2.5f, -3, 
			 2.5f, -3, 
			-2.5f,  3, 
			 2.5f,  3
		};
        /// <summary>
        /// Static so Egg and EggDrop can add it to their y. It is 0.75 on the two special screen
        /// sizes, half the 1.5 added to screenWidth there, so the background centre 3.75 sits at
        /// half of 7.5.
        /// </summary>
        public static float glhOffset = 0;
        #endregion

        #region Catchers
        /// <summary>
        /// A 2.5 by 1.25 unit quad shared by all four catcher poses.
        /// </summary>
        float[] catcher = { 
			-1.25f, -0.625f, 
			 1.25f, -0.625f, 
			-1.25f,  0.625f, 
			 1.25f,  0.625f
		};
        float[] livesPoints = { 
			-0.2f, -0.2f, 
			 0.2f, -0.2f, 
			-0.2f, 0.2f, 
			 0.2f, 0.2f
		};
        float[] bunnyPoints = { 
			-0.4f, -0.4f,
			 0.4f, -0.4f,
			-0.4f,  0.4f,
			 0.4f,  0.4f
		};
        #endregion

        #endregion
        #region Bunny
        /// <summary>
        /// Delay until the bunny next shows and how long it stays; showBunny and hideBunny are the
        /// absolute times built from them.
        /// </summary>
        TimeSpan bunnyShow, bunnyStay;
        DateTime showBunny;
        DateTime hideBunny;
        #endregion

        /// <summary>
        /// Pixel offsets: hOffset is added to the buttons' y, and vOffset to the x of the four
        /// direction buttons.
        /// </summary>
        int hOffset = 0, vOffset = 0;

        #region Public Methods

        /// <summary>
        /// Order matters here. The controls exist only after InitializeComponent, InitGL needs the
        /// window Handle for its surface, and LoadTextures follows once the GL context is current.
        /// </summary>
        public frmGame()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();

            SystemCalls.SendKey(252);

            SizeF size = new SizeF(1f, 1f);

            if (ClientSize.Width == 480)//VGAMultiplier para hemapocket ->480
                VGAMultiplier = 1;

            //Modificamos el tamaon de los botones y de la pantalla
            if (Bounds.Width == 480 && Bounds.Height == 800)//hemapocket
            {
                // Only at 96 DPI on the 480 by 800 screen are the buttons scaled by 1.5 and
                // shifted by a vOffset of 50.
                Graphics graphics = this.CreateGraphics();
                if (graphics.DpiX == 96)
                {
                    size = new SizeF(1.5f, 1.5f);
                    vOffset = 50;
                }
                graphics.Dispose();
                glhOffset = 0.75f;
                screenWidth = 7.5f;
                hOffset = 90;
            }
            else if (Bounds.Width == 240 && Bounds.Height == 400)//Wm2003SE
            {
                hOffset = 45;
                glhOffset = 0.75f;
                screenWidth = 7.5f;
            }

            InitGL();
            LoadTextures();

            #region Loading Button Images (btns)
            btnStart.UpImage = getImage("btnStart");
            btnStart.DownImage = getImage("btnStart_Down");
      
            btnPause.UpImage = getImage("btnPause");
            btnPause.DownImage = getImage("btnPause_Down");

            btnSpeed.UpImage = getImage("btnSpeed");
            btnSpeed.DownImage = getImage("btnSpeed_Down");

            btnSound.UpImage = getImage("btnSound");
            btnSound.DownImage = getImage("btnSound_Down");

            btnExit.UpImage = getImage("btnExit");
            btnExit.DownImage = getImage("btnExit_Down");

            btnLU.UpImage = getImage("btnLU");
            btnLU.DownImage = getImage("btnLU_Down");

            btnLD.UpImage = getImage("btnLD");
            btnLD.DownImage = getImage("btnLD_Down");

            btnRU.UpImage = getImage("btnRU");
            btnRU.DownImage = getImage("btnRU_Down");

            btnRD.UpImage = getImage("btnRD");
            btnRD.DownImage = getImage("btnRD_Down");
            #endregion

            #region Scaling Buttons
            //Codigo para cambiar tamao de la pantalla
            btnStart.Scale(size);
            btnPause.Scale(size);
            #endregion

            #region Buttons Locations

            // Example with VGAMultiplier 2 and hOffset 0: btnStart sits at (38, 280), and btnPause
            // starts at its right edge on the same row.
            btnStart.Location = new Point(76 / VGAMultiplier, 560 / VGAMultiplier + hOffset);
            btnPause.Location = new Point(btnStart.Right, btnStart.Top);

            btnExit.Scale(size);
            btnSpeed.Scale(size);
            btnSound.Scale(size);
            btnExit.Location = new Point(76 / VGAMultiplier, 20 / VGAMultiplier + hOffset);
            btnSpeed.Location = new Point(btnExit.Right, btnExit.Top);
            btnSound.Location = new Point(btnSpeed.Right, btnExit.Top);

            btnLU.Scale(size);
            btnLD.Scale(size);
            btnLU.Location = new Point(260 / VGAMultiplier + vOffset, 550 / VGAMultiplier + hOffset);
            btnLD.Location = new Point(btnLU.Right, btnLU.Top);

            btnRU.Scale(size);
            btnRD.Scale(size);
            btnRU.Location = new Point(260 / VGAMultiplier + vOffset, 010 / VGAMultiplier + hOffset);
            btnRD.Location = new Point(btnRU.Right, btnRU.Top);
            #endregion

            this.WindowState = FormWindowState.Maximized;

            //se pone el objeto en posicion random
            Random rand = new Random((int)DateTime.Now.Ticks);
            // Next(0, 3) returns 0, 1 or 2, so the start position is UpLeft, DownLeft or UpRight.
            catchPos = (ObjectPos)Enum.ToObject(typeof(ObjectPos), rand.Next(0, 3));

            #region Setting Sound Players
            // Each player reads a .wav resource and loads it in the background. Play calls are
            // skipped while onMute is set.
            mSoundPlayerDrop = new SoundPlayer(Assembly.GetExecutingAssembly().GetManifestResourceStream("Eggs.Sounds.soundDrop.wav"));
            mSoundPlayerDrop.LoadAsync();
            mSoundPlayerCatch = new SoundPlayer(Assembly.GetExecutingAssembly().GetManifestResourceStream("Eggs.Sounds.soundCaught.wav"));
            mSoundPlayerCatch.LoadAsync();
            mSoundPlayerEndGame = new SoundPlayer(Assembly.GetExecutingAssembly().GetManifestResourceStream("Eggs.Sounds.soundEndGame.wav"));
            mSoundPlayerEndGame.LoadAsync();
            #endregion
            
            //Espera a que carguen las imagenes de los botones
            this.Invalidate();
        }

        /// <summary>
        /// Builds the resource name from fileName; for example, "btnStart_Down" reads
        /// Eggs.Images.btnStart_Down.jpg.
        /// </summary>
        public static Bitmap getImage(string fileName)
        {
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(
                String.Format("Eggs.Images.{0}.jpg", fileName)));
        }

        #endregion

        #region OpeGLEs

        /// <summary>
        /// Brings up EGL in the required order: display, initialize, config, a window surface on
        /// this form, context, then MakeCurrent. Only after that do the gl state calls apply.
        /// </summary>
        private void InitGL()
        {
            // Initialize EGL
            myDisplay = egl.GetDisplay(EGLNativeDisplayType.Default);
            int minor, major;

            egl.Initialize(myDisplay, out major, out minor);
            // Find suitable config
            EGLConfig[] myConfigs = new EGLConfig[10];
            int numConfigs;
            // Requests 5/6/5 colour bits and a 16-bit depth buffer; the list ends with None.
            int[] configAttributes = new int[]
				{
					(int) AttributeName.RedSize, 5,
					(int) AttributeName.GreenSize, 6,
					(int) AttributeName.BlueSize, 5,
					(int) AttributeName.DepthSize, 16,
					(int) AttributeName.SurfaceType, 4,
                    (int) AttributeName.StencilSize, -1,
					(int) AttributeName.None,
					(int) AttributeName.None
				};
            // Construction fails when no config matches; otherwise the first returned config is
            // used.
            if (!egl.ChooseConfig(myDisplay, configAttributes, myConfigs, myConfigs.Length,
                                   out numConfigs) || numConfigs < 1)
            {
                throw (new InvalidOperationException("Unable to choose config."));
            }

            EGLConfig config = myConfigs[0];

            // Create a surface
            mySurface = egl.CreateWindowSurface(myDisplay, config, Handle, null);

            // Create a context
            myContext = egl.CreateContext(myDisplay, config,
                                            EGLContext.None, null);

            // Set the current context, surface, and display
            egl.MakeCurrent(myDisplay, mySurface, mySurface, myContext);
            
			// Initialize OpenGL states
            gl.ClearColor(1.0f, 1.0f, 1.0f, 0.2f);
            gl.ClearStencil(0);
            gl.ShadeModel((uint)All.Smooth);
            gl.ClearDepthf(1.0f); //Valor en "z" del pozo de profundidad                
            // With depth testing off, overlap follows the drawing order in DrawGLScene.
            gl.Disable((uint)All.DepthTest); //Deshabilitar pozo de profundidad
            gl.Enable((uint)All.Texture2D); //Habilitar mapeo de texturas
            gl.Enable((uint)All.AlphaTest);
            gl.DepthFunc((int)All.Lequal);// tipo de comparaciones para pozo de profundidad
            // Only texels with alpha above 0.5 are drawn, which cuts out the transparent areas of
            // the sprite textures.
            gl.AlphaFunc((uint)All.Greater, 0.5F);
            gl.BlendFunc((uint)All.SrcAlpha, (uint)All.OneMinusSrcAlpha);

            // Really nice perspective calculations
            gl.Hint((uint)All.PerspectiveCorrectionHint, (uint)All.Nicest);
            gl.Enable((uint)All.Texture2D);
            // Font for the score GlyphRun built in each DrawGLScene call.
            _font = new OpenGLFont(new Font("Arial", 16, FontStyle.Regular));
        }

        /// <summary>
        /// Any failure is reported in a message box and construction continues; textures after the
        /// failing load stay unassigned.
        /// </summary>
        private void LoadTextures()
        {
            try
            {
                // Load textures 
                Assembly a = Assembly.GetExecutingAssembly();
                // Releases a previously loaded background when this runs again.
                if (Background != null) Background.Dispose();
                Background = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.Screen.jpg"), false);
                EggTexture = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.egg.png"), true);
                BunnyTexture = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.bunny.png"), true);
                Catcher[0] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.Catch_LU.png"), true);
                Catcher[1] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.Catch_LD.png"), true);
                Catcher[2] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.Catch_RU.png"), true);
                Catcher[3] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.Catch_RD.png"), true);
                life[0] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.life1.png"), true);
                life[1] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.life2.png"), true);
                life[2] = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.life3.png"), true);
                // Static, so EggDrop.Draw can reach it without a reference to the form.
                Texture.eggCrack = Texture.LoadStream(a.GetManifestResourceStream("Eggs.Images.eggCrack.png"), true);
            }
            catch (Exception e)
            {
                MessageBox.Show("Error Loading Textures --> " + e.Message, "OpenGL - Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Draws one frame in back-to-front order: background, eggs, crack sprite, catcher, lives
        /// and bunny, then the score in a pixel projection. OnPaint swaps and clears afterwards.
        /// </summary>
        private void DrawGLScene()
        {
            gl.Viewport(0, 0, Width, Height);
            gl.MatrixMode((uint)All.Projection);
            gl.LoadIdentity();
            // World units: x from 0 to 5 and y from 0 to screenWidth. All sprite coordinates in
            // Egg, EggDrop and this method use this space.
            gl.Orthof(0, 5, 0, screenWidth, -10, 10);
            gl.MatrixMode((uint)All.Modelview);
            gl.LoadIdentity();
            // This colour takes effect in the Clear at the end of OnPaint.
            gl.ClearColor(0.0f, 0.0f, 0.0f, 0.2f); //Limpiar pantalla en negro
            gl.Enable((uint)All.Texture2D);

            #region Pizarra
            gl.PushMatrix();
            gl.Translatef(2.5f, 3 + glhOffset, 0f);
            Draw.Rectangle(background, Background, Draw.TexCoords);
            gl.PopMatrix();
            #endregion

            #region Egg Drawing
            foreach (Egg egg in EggList)
            {
                egg.Draw(EggTexture);
            }
            #endregion

            #region Egg Drop
            if (eggDrop != null && eggDrop.status == EggDrop.Status.Good)
            {
                eggDrop.Draw();
            }
            #endregion

            #region Draw Catcher
            gl.PushMatrix();
            // Left positions share one offset and right positions another; the texture decides
            // which of the two poses on that side is shown.
            switch (catchPos)
            {
                case ObjectPos.UpLeft:
                    gl.Translatef(2.5f, 2.5f + glhOffset, 0f);
                    Draw.Rectangle(catcher, Catcher[0], Draw.TexCoords);
                    break;
                case ObjectPos.DownLeft:
                    gl.Translatef(2.5f, 2.5f + glhOffset, 0f);
                    Draw.Rectangle(catcher, Catcher[1], Draw.TexCoords);
                    break;
                case ObjectPos.UpRight:
                    
                    gl.Translatef(2.5f, 3.55f + glhOffset, 0f);
                    Draw.Rectangle(catcher, Catcher[2], Draw.TexCoords);
                    break;
                case ObjectPos.DownRight:                    
                    gl.Translatef(2.5f, 3.55f + glhOffset, 0f);
                    Draw.Rectangle(catcher, Catcher[3], Draw.TexCoords);
                    break;
            }
            gl.PopMatrix();
            #endregion

            #region Draw Points
            gl.PushMatrix();
            #region Live Drawing
            // Truncation picks the case, and 0 draws nothing. Icons stack downward at y 4, 3.7 and
            // 3.4. In cases 1 and 2 the newest icon blinks with flashCount until lifeSolid is set.
            switch ((int)livesLost)
            {
                case 1:
                    if (flashCount % 2 == 0 || lifeSolid)
                    {
                        gl.PushMatrix();
                        gl.Translatef(0, 0f, 0f);
                        gl.Translatef(1.7f, 4f + glhOffset, 0f);
                        Draw.Rectangle(livesPoints, life[0], Draw.TexCoords);
                        gl.PopMatrix();
                    }
                    break;
                case 2:
                    gl.PushMatrix();
                    gl.Translatef(0, 0f, 0f);                    
                    gl.Translatef(1.7f, 4f + glhOffset, 0f);
                    Draw.Rectangle(livesPoints, life[0], Draw.TexCoords);
                    gl.PopMatrix();
                    if (flashCount % 2 == 0 || lifeSolid)
                    {
                        gl.PushMatrix();
                        gl.Translatef(0, 0f, 0f);
                        gl.Translatef(1.7f, 3.7f + glhOffset, 0f);
                        Draw.Rectangle(livesPoints, life[1], Draw.TexCoords);
                        gl.PopMatrix();
                    }
                    break;
                case 3:
                    gl.PushMatrix();
                    gl.Translatef(0, 0f, 0f);
                    gl.Translatef(1.7f, 4f + glhOffset, 0f);
                    Draw.Rectangle(livesPoints, life[0], Draw.TexCoords);
                    gl.PopMatrix();

                    gl.PushMatrix();
                    gl.Translatef(0, 0f, 0f);
                    gl.Translatef(1.7f, 3.7f + glhOffset, 0f);
                    Draw.Rectangle(livesPoints, life[1], Draw.TexCoords);
                    gl.PopMatrix();

                    gl.PushMatrix();
                    gl.Translatef(0, 0f, 0f);
                    gl.Translatef(1.7f, 3.4f + glhOffset, 0f);
                    Draw.Rectangle(livesPoints, life[2], Draw.TexCoords);
                    gl.PopMatrix();
                    break;
            }
            #endregion
            gl.PopMatrix();

            if (bunny)
            {
                gl.PushMatrix();
                gl.Translatef(0, 0f, 0f);
                gl.Translatef(1.66f, 1.88f + glhOffset, 0f);
                Draw.Rectangle(bunnyPoints, BunnyTexture, Draw.TexCoords);
                gl.PopMatrix();
            }
            #endregion


            #region Dibujar Score
            // Pushes the modelview, then replaces the projection with pixel coordinates: origin at
            // top-left, y pointing down. The next frame reloads the world projection at its start,
            // so leaving this projection in place is harmless.
            gl.PushMatrix();
            gl.MatrixMode((uint)All.Projection);
            gl.LoadIdentity();
            gl.Orthof(0, ClientSize.Width, ClientSize.Height, 0, -10.0f, 10.0f);
            gl.MatrixMode((uint)All.Modelview);
            gl.LoadIdentity();

            // Example with VGAMultiplier 2 and hOffset 0: the text starts at pixel (50, 150) and
            // is turned -90 degrees about z.
            gl.Translatef(100 / VGAMultiplier, 300 / VGAMultiplier + hOffset, 0);
            gl.Rotatef(-90, 0, 0, 1);

            // Rebuilt every frame from the current score, padded to four digits, so 7 becomes
            // "0007".
            this.Score = new GlyphRun(_font, points.ToString().PadLeft(4, '0'));

            // Colours every corner of every glyph opaque black.
            this.Score.ApplyColorShader(
                new VertexShaderHandler<GlyphColors>((GlyphPosition glyphPos) =>
                {
                    return new GlyphColors()
                    {
                        TopLeft = new Vector4f(0, 0, 0, 1),
                        BottomLeft = new Vector4f(0, 0, 0, 1),
                        TopRight = new Vector4f(0, 0, 0, 1),
                        BottomRight = new Vector4f(0, 0, 0, 1),
                    };
                }));
            this.Score.Draw();
            gl.PopMatrix();
            #endregion
        }
        #endregion

        #region Events
       
        #region OpenGLEs
        
        /// <summary>
        /// Called on each Invalidate, mostly from tmrDraw every 25 ms. Clearing after the swap
        /// prepares the back buffer for the next frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //Si no dirigimos a pintar la escena
            //Ayuda a pintar unicamente si es el contenido del formulario a actualizar
            base.OnPaint(e);
            DrawGLScene();
            // After everything has been drawn, show it to the user.
            egl.SwapBuffers(myDisplay, mySurface);
            // Clear back buffer
            gl.Clear((uint)(All.ColorBufferBit | All.DepthBufferBit));
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //obliga despintar el fondo, para gl no pinte sobre el.
        }
        
        /// <summary>
        /// Tears down the EGL surface, context and display, throwing on any failed step. It then
        /// releases the sound players and exits the application.
        /// </summary>
        private void frmGame_Closing(object sender, CancelEventArgs e)
        {
            if (!egl.DestroySurface(myDisplay, mySurface))
                throw (new Exception("Error while destroying surface."));
            if (!egl.DestroyContext(myDisplay, myContext))
                throw (new Exception("Error while destroying context."));
            if (!egl.Terminate(myDisplay))
                throw (new Exception("Error while terminating display."));

            mSoundPlayerDrop.Dispose();
            mSoundPlayerCatch.Dispose();
            mSoundPlayerEndGame.Dispose();

            base.Dispose();
            Application.Exit();
            System.GC.Collect();
        }
        
        #endregion

        #region Buttons
        /// <summary>
        /// The catcher moves at any time. A repaint is forced only outside a game, because during
        /// one tmrDraw repaints every 25 ms.
        /// </summary>
        private void btnLU_Click(object sender, EventArgs e)
        {
            catchPos = ObjectPos.UpLeft;

            if (!gameStarted)
            {
                Invalidate();
            }
        }

        private void btnLD_Click(object sender, EventArgs e)
        {
            catchPos = ObjectPos.DownLeft;

            if (!gameStarted)
            {
                Invalidate();
            }
        }

        private void btnRU_Click(object sender, EventArgs e)
        {
            catchPos = ObjectPos.UpRight;
        
            if (!gameStarted)
            {
                Invalidate();
            }
        }

        private void btnRD_Click(object sender, EventArgs e)
        {
            catchPos = ObjectPos.DownRight;

            if (!gameStarted)
            {
                Invalidate();
            }
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            // Checked before each Play call; muting does not stop a sound already playing.
            onMute = !onMute;
        }

        /// <summary>
        /// Switches between 700 and 650 ms per move tick, but only before a game starts.
        /// </summary>
        private void btnSpeed_Click(object sender, EventArgs e)
        {
            if (!gameStarted)
            {
                if (tmrMove.Interval == 700)
                {
                    tmrMove.Interval = 650;
                }
                else
                {
                    tmrMove.Interval = 700;

                }
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// During a game, Pause toggles only tmrMove; the drop animation follows it only when a
        /// drop exists.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (!gameStarted)
                return;
            tmrMove.Enabled = !tmrMove.Enabled;
            if (eggDrop != null)
            {
                tmrEggDrop.Enabled = tmrMove.Enabled;
            }
        }

        /// <summary>
        /// Resets score, lives, drop, slot table and egg list. tmrMove.Interval keeps whatever
        /// value btnSpeed or the last game over left.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (!gameStarted)
            {
                // The bunny is first shown 0.8 to 10 s after start, and stays 1 to 4 s.
                Random r = new Random();
                gameStarted = true;
                livesLost = 0;
                points = 0;
                eggDrop = null;
                tmrEggDrop.Enabled = false;
                // Clears slot marks left by eggs of the previous game, so Egg's constructor can
                // pick any position.
                Array.Clear(eggLocations, 0, eggLocations.Length);
                EggList = new List<Egg>();
                bunnyShow = new TimeSpan(0, 0, 0, 0, r.Next(800, 10000));
                showBunny = DateTime.Now.Add(bunnyShow);
                bunnyStay = new TimeSpan(0, 0, 0, 0, r.Next(1000, 4000));
                hideBunny = showBunny.Add(bunnyStay);
                maxEggsPerGame = 1;
                tmrDraw.Enabled = true;
                tmrMove.Enabled = true;
            }
        }
        
        #endregion

        #region General
        private void frmGame_Activated(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.WindowState = FormWindowState.Maximized;

            if (gameStarted)
            {
                tmrDraw.Enabled = true;
                tmrMove.Enabled = true;
                // The drop timer resumes only when a drop exists, because tmrEggDrop_Tick
                // dereferences eggDrop.
                if (eggDrop != null)
                {
                    tmrEggDrop.Enabled = tmrMove.Enabled;
                }
            }
        }

        private void frmGame_Deactivate(object sender, EventArgs e)
        {
            // Stops every timer and sound when focus is lost; game state is kept for Activated to
            // resume.
            tmrDraw.Enabled = false;
            tmrMove.Enabled = false;
            tmrEggDrop.Enabled = false;
            mSoundPlayerCatch.Stop();
            mSoundPlayerDrop.Stop();
            mSoundPlayerEndGame.Stop();
        }
        #endregion

        #region Timers
        private void tmrDraw_Tick(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Runs twice per drop: the first tick advances it to Waste, and the second discards it and
        /// stops the timer. At 300 ms per tick, the crack stays visible for roughly one tick.
        /// </summary>
        private void tmrEggDrop_Tick(object sender, EventArgs e)
        {
            if (eggDrop.status == EggDrop.Status.Good)
            {
                eggDrop.Advance();
            }
            else
            {
                eggDrop = null;
                tmrEggDrop.Enabled = false;
            }
        }

        /// <summary>
        /// One game step: advance and judge the eggs, remove finished ones, then either end the
        /// game or adjust lives, speed, egg cap, bunny, spawning, score wrap and blinking.
        /// </summary>
        private void tmrMove_Tick(object sender, EventArgs e)
        {
            for (int i = 0; i < EggList.Count; i++)
            {
                Egg egg;
                egg = EggList[i];

                // A new egg is advanced in the same tick it turns Good. An egg that ends on its
                // first Advance, such as UpLeft (x 1.4 to 0.4), is judged at once.
                if (egg.status == Egg.Status.New)
                {
                    egg.status = Egg.Status.Good;
                    egg.Advance();
                }

                if (egg.status == Egg.Status.Delete)
                {
                    // Here eggPos is the end position that Advance set. An egg that started
                    // UpRight moves x 3.7, 2.9, 2.1, 1.3 and is judged as UpLeft on its third
                    // Advance.
                    if (egg.eggPos == catchPos)
                    {
                        mSoundPlayerCatch.Stop();
                        if (!onMute) mSoundPlayerCatch.Play();
                        points++;
                        addNew = true;
                    }
                    else
                    {
                        mSoundPlayerDrop.Stop();
                        if (!onMute) mSoundPlayerDrop.Play();
                        // Replaces any drop still showing.
                        eggDrop = new EggDrop(egg.eggPos);
                        tmrEggDrop.Enabled = true;
                        if (bunny)
                            livesLost += 0.5;
                        else
                            livesLost += 1;
                        // Restarts the blinking of the newest life icon.
                        lifeSolid = false;
                        flashCount = 0;
                    }
                    // Only the index is recorded here, so removal waits until the loop has
                    // finished.
                    DeleteList.Add(i);
                }
                else if (egg.status == Egg.Status.Good)
                {
                    egg.Advance();
                }
            }
            // Removal runs from the last index down so earlier indices stay valid. Each egg's
            // slot, the one Advance marked, is cleared as well.
            for (int j = DeleteList.Count - 1; j >= 0; j--)
            {
                eggLocations[(int)EggList[DeleteList[j]].eggPos] = default(Point);
                EggList.RemoveAt(DeleteList[j]);
            }
            DeleteList.Clear();

            // Game over stops only tmrMove and restores the 700 ms interval; tmrDraw keeps
            // repainting the final frame.
            if (livesLost >= 3)
            {
                if (!onMute) mSoundPlayerEndGame.Play();
                tmrMove.Enabled = false;
                tmrMove.Interval = 700;
                gameStarted = false;
            }
            else
            {
                // Lives are restored whenever a tick ends at 200 or 500 points, including every
                // repeated tick at that score.
                if (points == 200 || points == 500)
                {
                    livesLost = 0;
                }

                // Speed-ups stop once the interval reaches 500 ms, and the egg-cap rules below
                // also run only until then.
                if (tmrMove.Interval > 500)
                {
                    // Each catch that lands on a multiple of 25 cuts 5 ms, for example 700 to 695
                    // at 25 points. The cap grows only when the score is also a multiple of 30,
                    // that is at 150, 300 and so on, up to 5.
                    if (points > 0 && (points % 25) == 0 && addNew)
                    {
                        tmrMove.Interval = tmrMove.Interval - 5;
                        addNew = false;
                        if (maxEggsPerGame < 5)
                        {
                            if (points % 30 == 0)
                                maxEggsPerGame++;
                        }
                    }
                    // Below 25 points the cap follows the score: 0 to 5 gives 1, 6 to 15 gives 2,
                    // and 16 to 24 gives 3. The literal 05 is plain decimal 5.
                    if (points <= 05)
                        maxEggsPerGame = 1;
                    else if (points > 05 && points <= 15)
                        maxEggsPerGame = 2;
                    else if (points > 15 && points < 25)
                        maxEggsPerGame = 3;
                }

                // The bunny shows from showBunny to hideBunny; hiding it schedules the next showing.
                if (DateTime.Now >= showBunny)
                {
                    bunny = true;
                }

                // The new delay is counted from this tick, so the next showing begins 0.8 to 10 s
                // after the bunny hides.
                if (DateTime.Now >= hideBunny)
                {
                    bunny = false;

                    Random rand = new Random();

                    bunnyShow = new TimeSpan(0, 0, 0, 0, rand.Next(800, 10000));
                    showBunny = DateTime.Now.Add(bunnyShow);

                    bunnyStay = new TimeSpan(0, 0, 0, 0, rand.Next(1000, 4000));
                    hideBunny = showBunny.Add(bunnyStay);
                }

                // At most one egg is added per tick, and a new egg is kept only if its position
                // differs from that of the last egg in the list.
                if (EggList.Count < maxEggsPerGame)
                {
                    Egg nEgg = new Egg();
                    if ((EggList.Count != 0) && (nEgg.eggPos != EggList[EggList.Count - 1].eggPos))
                    {
                        EggList.Add(nEgg);
                    }
                    else if (EggList.Count == 0)
                    {
                        EggList.Add(nEgg);
                    }
                }

                // The score wraps to 0 at 1000.
                if (points == 1000)
                    points = 0;
                        
                // Counts ticks since a miss set the count to 0. At 6, a whole livesLost makes the
                // newest icon solid. A half value lets the count pass 6 and restart, so the
                // blinking continues until the total is whole again.
                flashCount++;
                if (flashCount == 6 && ((livesLost - (int)livesLost) == 0.0d))
                {
                    lifeSolid = true;
                }
                else if (flashCount > 6)
                {
                    flashCount = 0;
                }
            }

            //Reset backkeylights
            SystemCalls.SendKey(252);
        }

        #endregion
        #endregion

    }
}
