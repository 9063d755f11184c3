/*
 * Draws a 2D flow field with OpenGL. It shows up to four layers: a colour-coded data channel, a
 * velocity-magnitude image, streamlines (as lines or glyphs) and an arrow plot. init must run once
 * before painting: it sets GL state, builds the shaders, fills the textures with a synthetic field
 * and computes the view extents. loadData later replaces that field with a file's channels.
 * Settings events and mouse handlers only change fields such as flags, sizes and transfer
 * textures. paint reads those fields every frame, rebuilds the orthographic projection for each
 * layer and draws the active layers in a fixed back-to-front order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CSGL12;

namespace FlowMarkt
{
    /// <summary>
    /// Owns every GL resource for the view. It keeps the shared pan and zoom state that each draw
    /// call reads through setProjection and getDataPosXY.
    /// </summary>
    class Renderlogic
    {
        /// <summary>
        /// Layer ids. None of the methods here reads them; layer selection goes through the
        /// settings flags instead.
        /// </summary>
        public const int ARROWPLOT = 0;
        public const int STREAMLINE = 1;
        public const int LIC = 2;
        public const int COLORCODING = 3;
        /// <summary>
        /// Number of RGBA entries sampled from each editable transfer function before it is
        /// uploaded as a 1D texture.
        /// </summary>
        private const int DEFAULT_TRANSFER_TEX_LENGTH = 256;
        /*------------------------GL and Window---------------------------------*/
        private CSGL12Control glcontrol;
        private Settings settings;
        private GL gl;
        /// <summary>
        /// Clear colour channels, scaled from 0..255 to 0..1 in the constructor.
        /// </summary>
        private float clearR, clearG, clearB;
        private int windowWidth;
        private int windowHeight;
        private float windowAspectRatio;
        //viewport vars
        private const float ORTHOSCALE = 0.6f;
        /// <summary>
        /// Upper bound for zooming out. zoomOut only accepts a new scale strictly below this value.
        /// </summary>
        private float initOrthoScale = ORTHOSCALE;
        /// <summary>
        /// Half-height of the view (or half-width in portrait windows) in world units. Smaller
        /// values zoom in.
        /// </summary>
        private float orthoScale = ORTHOSCALE;
        private float orthoX;
        private float orthoY;
        private float orthoScaleStep = 0.05f;
        private float orthoTransX = 0.0f;
        private float orthoTransY = 0.0f;
        /// <summary>
        /// World units of pan per pixel of mouse drag. A 100 px drag moves the view by 0.25.
        /// </summary>
        private float transScale = 0.0025f;
        /// <summary>
        /// Set by sizeChanged and cleared in updateWindowVars. paint uses it to refresh the
        /// viewport only after a resize.
        /// </summary>
        private bool windowSizeChanged;
        /*------------------------Data and Rendering---------------------------------*/
        private int dataWidth;
        private int dataHeight;
        /// <summary>
        /// Width divided by height of the velocity texture. It decides which axis of the data quad
        /// is stretched in getDataPosXY and resetDataDraw.
        /// </summary>
        private float dataAspectRatio;
        /// <summary>
        /// Margin kept between the data quad and the view edge. It is also the lower limit for
        /// orthoScale when zooming in.
        /// </summary>
        private const float BORDER = 0.1f;
        /// <summary>
        /// Gates painting and all mouse input. It is false while loadData replaces the data and
        /// until init completes.
        /// </summary>
        private bool doRender = false;
        /// <summary>
        /// Makes Control_MouseMove swallow the first move event after a successful loadData.
        /// </summary>
        private bool wasLoading = false;
        /// <summary>
        /// Half-extent factor of the data quad. resetDataDraw recomputes it so the quad fits inside
        /// the current ortho window.
        /// </summary>
        private float dataDrawScale = DATADRAWSCALE;
        private const float DATADRAWSCALE = 0.6f;
        private bool doArrowPlot = false;
        private bool doStreamline = false;
        private bool doColorCoding = false;
        //Shaders
        private Shader floatTexShader;
        private Shader floatWithTFTexShader;
        private Shader rgbTexShader;
        private Shader rgbaTexShader;
        private Shader arrowPlotShader;
        private Shader glyphPlotShader;

        /// <summary>
        /// Resolution passed to writeToTexture and used for the synthetic start field. loadData
        /// overwrites it with maxSamples.
        /// </summary>
        private int dataResolution = 100;
        //flow data
        private Texture2Drgb velocityTex;
        /// <summary>
        /// Texture units are reused across layers. Each draw method binds its own textures and sets
        /// the sampler uniforms to their units just before drawing.
        /// </summary>
        private int velocityTexUnit = 0;
        //velocity magnitude data
        private Texture2DFloat velocityMagTex;
        private int velocityMagTexUnit = 1;
        /// <summary>
        /// Largest raw velocity length found by calcVelocityMagnitudeTex. It is passed to the arrow
        /// shader as maxMag.
        /// </summary>
        private float maxMag;
        private Texture1Drgba velocityMagTransTex;
        private int velocityMagTransTexUnit = 0;
        /// <summary>
        /// Layer depths. With glOrtho near 0 and far 10, a less negative z is closer to the viewer,
        /// so colour coding (-4) lies behind magnitude (-3), which lies behind streamlines (-2).
        /// </summary>
        private float velocityMagZDepth = -3.0f;
        private bool doVelMag = false;
        //arow plot
        private Texture2Drgba arrowTex; 
        private int arrowTexUnit = 2;
        /// <summary>
        /// Point-sprite size for arrows. ArrowPlotSettings_ScaleFactorChanged rebuilds it from
        /// arrowStdSize.
        /// </summary>
        private float arrowSize = 40;
        private float arrowStdSize = 40;
        private Texture1Drgba arrowPlotTransTex;
        private int arrowPlotTransTexUnit = 3;
        private float arrowPlotZDepth = -1.0f;
        /// <summary>
        /// Inset from each data-quad edge, in world units, where no arrows are placed.
        /// </summary>
        private float arrowPlotBorder = 0.05f;
        /// <summary>
        /// Arrows per axis minus one; drawPointSprites emits (n+1)×(n+1) points.
        /// </summary>
        private int arrowPlotResolution = 10;
        //streamlines
        private bool doEuler = true;
        /// <summary>
        /// Both integration variants are built from the same field and parameters. doEuler picks
        /// which one is drawn.
        /// </summary>
        private Streamlines streamlinesEuler;
        private Streamlines streamlinesRunge;
        /// <summary>
        /// Separation distance passed to Streamlines. dtest is always rebuilt as a fraction of it.
        /// </summary>
        private float dsep = 0.02f;
        private float dtest = 0.02f * 0.6f;
        private Vec3 streamlineColor = new Vec3();
        private float streamlinesZDepth = -2.0f;
        private float streamlineWidth = 1.0f;
        /// <summary>
        /// Last streamline scale value from the settings. glyphSize, licN and sizeScale are derived
        /// from it.
        /// </summary>
        private float guiScale = 0.5f;
        private float sizeScale = 3f;
        //stream line glyph mapping
        private Texture2Drgba glyphTex;
        private int glyphTexUnit = 2;
        private Texture1Drgba glyphTransTex;
        private int glyphTransTexUnit = 3;
        private float glyphSize = 300f;
        //lic
        private SettingsStreamLines.DisplayMode slMode;
        private int licN = 5;
        //colorCoding
        private Texture2DFloat[] colorCodingTextures;
        private int colorCodingTexUnit = 2;
        private Texture1Drgba colorCodingTransTex;
        private int colorCodingTransTexUnit = 3;
        private float colorCodingZDepth = -4.0f;
        /// <summary>
        /// Index into colorCodingTextures. It must stay below that array's length, which loadData
        /// resets to the file's extra-channel count.
        /// </summary>
        private int activeChannel = 0;
        /*------------------------Input---------------------------------*/
        private bool debugTexInit = true;
        /// <summary>
        /// Pixel position where the current left-button drag started.
        /// </summary>
        private int[] initPos = new int[2];
        /// <summary>
        /// Pan offset at the end of the previous drag. A new drag adds its delta to this value.
        /// </summary>
        private float[] lastTransPos = new float[2];
        /*------------------------constructor---------------------------------*/
        public Renderlogic(CSGL12Control Control, Settings _settings, Color ClearColor)
        {
            //GL and window vars
            glcontrol = Control;
            // The GL wrapper is taken once from the control; all later calls go through this
            // instance.
            this.settings = _settings;
            this.gl = Control.GetGL();
            // Example: a red channel of 128 becomes 128/255 ≈ 0.502.
            this.clearR = (float)ClearColor.R/255;
            this.clearG = (float)ClearColor.G/255;
            this.clearB = (float)ClearColor.B/255;
            windowWidth = 0;
            windowHeight = 0;
            windowAspectRatio = 1.0f;
            windowSizeChanged = false;
            //Input
            //    mouse
            Control.MouseDown += new MouseEventHandler(Control_MouseDown);
            Control.MouseUp += new MouseEventHandler(Control_MouseUp);
            Control.MouseMove += new MouseEventHandler(Control_MouseMove);
            Control.MouseWheel += new MouseEventHandler(Control_MouseWheel);
            // Each settings handler below only updates fields or rebuilds a GPU texture or
            // streamline set. Nothing is drawn until the next paint.
            settings.SelectionChanged += settings_SelectionChanged;
            //ArrowPlot Settings
            settings.ArrowPlotSettings.getTransferModifier().TransferChanged += Renderlogic_TransferChanged_ArrowPlot;
            settings.ArrowPlotSettings.DensityChanged += ArrowPlotSettings_DensityChanged;
            settings.ArrowPlotSettings.ScaleFactorChanged += ArrowPlotSettings_ScaleFactorChanged;
            //StreamLine Settings
            settings.StreamLinesSettings.StreamLineModeChanged += StreamLinesSettings_StreamLineModeChanged;
            settings.StreamLinesSettings.DisplayModeChanged += StreamLinesSettings_DisplayModeChanged;
            settings.StreamLinesSettings.DSepChanged += StreamLinesSettings_DSepChanged;
            settings.StreamLinesSettings.DTestChanged += StreamLinesSettings_DTestChanged;
            settings.StreamLinesSettings.ScaleChanged += StreamLinesSettings_ScaleChanged;
            settings.StreamLinesSettings.ColorChanged += StreamLinesSettings_ColorChanged;
            //Color Coding Settings
            settings.ColorCodingSettings.ChannelSelectionChanged += ColorCodingSettings_ChannelSelectionChanged;
            settings.ColorCodingSettings.getTransferModifier().TransferChanged += Renderlogic_TransferChanged_ColorCoding;
            //Velocity MAgnitude Settings
            settings.VelocityMagnitudeSettings.getTransferModifier().TransferChanged += Renderlogic_TransferChanged_velMag;
        }

        /// <summary>
        /// Converts the picked colour to 0..1 and pushes it into both streamline sets. It needs
        /// init to have created those sets already.
        /// </summary>
        void StreamLinesSettings_ColorChanged(SettingsStreamLines sender, EventArgs e)
        {
            Color c = settings.StreamLinesSettings.getColor();
            streamlineColor[0] = (float)c.R / 255;
            streamlineColor[1] = (float)c.G / 255;
            streamlineColor[2] = (float)c.B / 255;
            streamlinesEuler.setColor(streamlineColor);
            streamlinesRunge.setColor(streamlineColor);
        }

        /// <summary>
        /// Maps the scale slider to three derived sizes. Example: 0.5 gives glyphSize 1250, licN
        /// (int)27 = 27 and sizeScale 6.
        /// </summary>
        void StreamLinesSettings_ScaleChanged(SettingsStreamLines sender, EventArgs e)
        {
            guiScale = (float)settings.StreamLinesSettings.getScale();
            glyphSize = 500 + 1500 * guiScale;
            licN = (int)(2 + 50 * guiScale);
            sizeScale = 1 + 10 * guiScale;
        }

        /// <summary>
        /// Only stores the mode. streamLinePlot and drawStreamlines read it on the next paint.
        /// </summary>
        void StreamLinesSettings_DisplayModeChanged(SettingsStreamLines sender, EventArgs e)
        {
            slMode = settings.StreamLinesSettings.getDisplayMode();
        }

        void StreamLinesSettings_DTestChanged(SettingsStreamLines sender, EventArgs e)
        {
            // dtest is a fraction of dsep between 0.5 and 0.9 times dsep for inputs 0..1. Example:
            // dsep 0.028 with a DTest of 0.5 gives 0.028 × 0.7 = 0.0196. Both streamline sets are
            // then rebuilt.
            dtest = dsep * (0.4f * (float)settings.StreamLinesSettings.getDTest() + 0.5f);
            loadStreamlines();
        }

        void StreamLinesSettings_DSepChanged(SettingsStreamLines sender, EventArgs e)
        {
            // Example: a DSep of 0.5 gives 0.003 + 0.025 = 0.028. The DTest handler is chained so
            // dtest follows the new dsep and the streamlines are recomputed once.
            dsep = 0.003f + 0.05f * (float)settings.StreamLinesSettings.getDSep();
            StreamLinesSettings_DTestChanged(sender, e);
        }

        void ArrowPlotSettings_ScaleFactorChanged(SettingsArrowPlot sender, EventArgs e)
        {
            // Example: a scale factor of 0.3 gives 40 + 30 = 70.
            arrowSize = arrowStdSize + 100f * (float)settings.ArrowPlotSettings.getScaleFactor();
        }

        void ArrowPlotSettings_DensityChanged(SettingsArrowPlot sender, EventArgs e)
        {
            // Example: a density of 0.5 gives 1 + (int)49.5 = 50, i.e. a 51×51 grid of arrows.
            arrowPlotResolution = 1 + (int)(99 * settings.ArrowPlotSettings.getDensity());
        }

        /// <summary>
        /// Regenerates and uploads the magnitude transfer texture whenever its editor changes.
        /// </summary>
        void Renderlogic_TransferChanged_velMag(TransferModifier sender, EventArgs e)
        {
            loadVelocityMagTransTex();
        }

        /*-------------------Input methods---------------------*/
        void Control_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up zooms in and wheel down zooms out; both are clamped in zoomIn and zoomOut.
            if (!doRender) return;
            if (e.Delta > 0) zoomIn(); else zoomOut();
        }

        void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (!doRender) return;
            // The flag is consumed here, so only one move event is dropped.
            if (wasLoading) { wasLoading = false; return; }
            if (e.Button.Equals(MouseButtons.Left))
            {
                // The delta is measured from the drag start, not from the previous event, so the
                // offset never accumulates rounding per event.
                int diffX = initPos[0] - e.X;
                int diffY = initPos[1] - e.Y;
                orthoTransX = lastTransPos[0] + diffX * transScale;
                // Screen y grows downward, so the y delta is subtracted. Dragging 100 px down
                // raises orthoTransY by 0.25, which lowers the image on screen.
                orthoTransY = lastTransPos[1] - diffY * transScale;
            }
        }

        void Control_MouseUp(object sender, MouseEventArgs e)
        {
            if (!doRender) return;
            if (e.Button.Equals(MouseButtons.Left))
            {
                // Stores the final pan so the next drag continues from it instead of snapping
                // back.
                lastTransPos[0] = orthoTransX;
                lastTransPos[1] = orthoTransY;
            }
        }

        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (!doRender) return;
            if (e.Button.Equals(MouseButtons.Left))
            {
                initPos[0] = e.X;
                initPos[1] = e.Y;
            }
        }

        void ColorCodingSettings_ChannelSelectionChanged(SettingsColorCoding sender, EventArgs e)
        {
            activeChannel = settings.ColorCodingSettings.getActiveChannel();
        }

        void StreamLinesSettings_StreamLineModeChanged(SettingsStreamLines sender, EventArgs e)
        {
            // Flips between the Euler and Runge–Kutta sets. It reads nothing from the settings, so
            // it matches the UI only if each change event is one toggle.
            if (doEuler) doEuler = false; else doEuler = true;
        }

        void Renderlogic_TransferChanged_ArrowPlot(TransferModifier sender, EventArgs e)
        {
            loadArrowPlotTransTex();
        }

        void Renderlogic_TransferChanged_ColorCoding(TransferModifier sender, EventArgs e)
        {
            loadColorCodingTransTex();
        }

        void settings_SelectionChanged(Settings sender, EventArgs e)
        {
            // Each layer flag mirrors whether its settings page is active. The Lic page drives the
            // velocity-magnitude layer.
            bool nowArrowPlot = settings.isSettingActive(Settings.SettingsTypeEnum.ArrowPlot);
            if (nowArrowPlot != doArrowPlot)
            {
                doArrowPlot = nowArrowPlot;
                if (doArrowPlot)
                {
                }
            }

            bool nowStreamline = settings.isSettingActive(Settings.SettingsTypeEnum.StreamLines);
            if (nowStreamline != doStreamline)
            {
                doStreamline = nowStreamline;
            }

            bool nowLic = settings.isSettingActive(Settings.SettingsTypeEnum.Lic);
            if (nowLic != doVelMag)
            {
                doVelMag = nowLic;
            }

            bool nowColorCoding = settings.isSettingActive(Settings.SettingsTypeEnum.ColorCoding);
            if (nowColorCoding != doColorCoding)
            {
                doColorCoding = nowColorCoding;
            }
        }

        /* --------------------------Init methods--------------------------- */
        public void init()
        {
            // Order matters: the window size must be known before setGL sets the viewport, and
            // shaders and textures need the GL context. setOrthoValues must run before
            // resetDataDraw, which reads orthoX and orthoY.
            updateWindowVars();
            setGL();
            initShader();
            initTextures();

            getError(gl);
            resetInput();
            setOrthoValues();
            resetScaleOrtho();
            resetDataDraw();
            doRender = true;
        }
        private void setGL()
        {
            //general
            gl.glEnable(GL.GL_TEXTURE_1D);
            // Both texture targets stay enabled globally; the shaders sample whichever is bound.
            gl.glEnable(GL.GL_TEXTURE_2D);
            gl.glEnable(GL.GL_DEPTH_TEST);
            //culling
            gl.glEnable(GL.GL_CULL_FACE);
            // Back faces are culled, so quads must be wound counter-clockwise as seen from the
            // camera, as drawQuad does.
            gl.glCullFace(GL.GL_BACK);
            //anti aliasing
            gl.glEnable(GL.GL_LINE_SMOOTH);
            //transperancy
            gl.glEnable(GL.GL_BLEND);
            // Standard alpha blending, so transparent transfer-function entries and sprite edges
            // let lower layers show through.
            gl.glBlendFunc(GL.GL_SRC_ALPHA, GL.GL_ONE_MINUS_SRC_ALPHA);
            //vp features and background
            gl.glEnable(GL.GL_POINT_SPRITE);
            // Lets the arrow and glyph shaders set the point size, which is how the size uniforms
            // take effect.
            gl.glEnable(GL.GL_VERTEX_PROGRAM_POINT_SIZE);
            gl.glViewport(0, 0, windowWidth, windowHeight);
            gl.glClearColor(clearR, clearG, clearB, 0f);
        }
        private void initShader()
        {
            // Each Shader is built from a path prefix. The arrow and glyph draws check Valid and
            // skip drawing if their shader is not usable.
            floatTexShader = new Shader("shader/floatTex", gl);
            floatWithTFTexShader = new Shader("shader/floatWithTFTex", gl);
            rgbTexShader = new Shader("shader/rgbTex", gl);
            rgbaTexShader = new Shader("shader/rgbaTex", gl);
            arrowPlotShader = new Shader("shader/arrowPlot", gl);
            glyphPlotShader = new Shader("shader/glyphPlot", gl);
        }
        private void initTextures()
        {
            //flow data texture
            velocityTex = new Texture2Drgb(gl);
            loadVelocityTex();
            //velocity magnitude texture
            velocityMagTex = new Texture2DFloat(gl);
            loadVelocityMagTex();
            velocityMagTransTex = new Texture1Drgba(gl);
            loadVelocityMagTransTex();
            // Fills the velocity texture with a synthetic field so the view has data before any
            // file is loaded, then derives the magnitude texture and both streamline sets from it.
            if (debugTexInit)
            {
                // 100 × 100 × 3 floats, each component already mapped to 0..1 around a centre of
                // 0.5.
                float[] splitted = getCircleField(dataResolution);
                velocityTex.setData(splitted, dataResolution, dataResolution);
                loadVelocityTex();
                //debug: mag 
                calcVelocityMagnitudeTex();
                loadVelocityMagTex();
                loadVelocityMagTransTex();
                //debug: streamlines
                loadStreamlines();
            }
            // Read after the optional synthetic fill, so the aspect ratio reflects whatever data
            // the velocity texture now holds.
            dataAspectRatio = (float)velocityTex.Width / (float)velocityTex.Height;
            dataWidth = velocityTex.Width;
            dataHeight = velocityTex.Height;
            //arrow plot
            arrowTex = new Texture2Drgba(gl);
            loadArrowTex();
            arrowPlotTransTex = new Texture1Drgba(gl);
            loadArrowPlotTransTex();
            //stream line mapping
            glyphTex = new Texture2Drgba(gl);
            loadGlyphTex();
            glyphTransTex = new Texture1Drgba(gl);
            loadGlyphTransTex();
            //color coding
            settings.ColorCodingSettings.setChannelListItems(1);
            colorCodingTextures = new Texture2DFloat[1];
            // Until a file is loaded, the only colour-coding channel is the magnitude texture
            // itself.
            colorCodingTextures[0] = velocityMagTex;
            colorCodingTransTex = new Texture1Drgba(gl);
            loadColorCodingTransTex();
        }

        /// <summary>
        /// Each load call uploads the texture to its unit. setNearest switches it to
        /// nearest-neighbour filtering so cell values are not blended.
        /// </summary>
        private void loadVelocityTex()
        {
            velocityTex.load(velocityTexUnit);
            velocityTex.setNearest();
        }

        private void loadVelocityMagTex()
        {
            velocityMagTex.load(velocityMagTexUnit);
            velocityMagTex.setNearest();
        }

        private void loadVelocityMagTransTex()
        {
            // Samples the editor's transfer function into 256 linearly interpolated RGBA entries
            // and uploads them as the 1D lookup for the magnitude layer.
            velocityMagTransTex.setData(settings.VelocityMagnitudeSettings.getTransferModifier().generateRGBATransferFunction(DEFAULT_TRANSFER_TEX_LENGTH, TransferModifier.InterpolateMode.Linear), DEFAULT_TRANSFER_TEX_LENGTH);
            velocityMagTransTex.load(velocityMagTransTexUnit);
            velocityMagTransTex.setNearest();
        }

        private void loadStreamlines()
        {
            // Both variants are recomputed from scratch from the current velocity texture.
            // finalizeForRendering must run before drawStreamlineGlyphs, which throws otherwise.
            streamlinesEuler = new Streamlines(velocityTex, dsep, dtest, Streamlines.Integration.Euler, streamlineColor, gl);
            streamlinesEuler.finalizeForRendering(streamlinesZDepth);
            streamlinesRunge = new Streamlines(velocityTex, dsep, dtest, Streamlines.Integration.RungeKutta, streamlineColor, gl);
            streamlinesRunge.finalizeForRendering(streamlinesZDepth);
        }

        /// <summary>
        /// Uploads the arrow sprite image to unit 2. The arrow shader samples it as arrowTex.
        /// </summary>
        private void loadArrowTex()
        {
            //create Image
            ImagePng img = new ImagePng("texImg/arrow2.png");
            //create Texture
            arrowTex.setData(img.RawData, img.Width, img.Height);
            //load Texture
            arrowTex.load(arrowTexUnit);
        }

        private void loadArrowPlotTransTex()
        {
            arrowPlotTransTex.setData(settings.ArrowPlotSettings.getTransferModifier().generateRGBATransferFunction(DEFAULT_TRANSFER_TEX_LENGTH, TransferModifier.InterpolateMode.Linear), DEFAULT_TRANSFER_TEX_LENGTH);
            arrowPlotTransTex.load(arrowPlotTransTexUnit);
            arrowPlotTransTex.setNearest();
        }

        private void loadGlyphTex()
        {
            // Glyph sprite image on unit 2, sampled by the glyph shader as glyphTex.
            ImagePng img = new ImagePng("texImg/glyph3.png");
            glyphTex.setData(img.RawData, img.Width, img.Height);
            glyphTex.load(glyphTexUnit);
        }

        private void loadGlyphTransTex()
        {
            // Uses the built-in default 100-entry transfer function, not an editable one.
            glyphTransTex.setData(Texture1Drgba.getDefaultTfRgba(100), 100);
            glyphTransTex.load(glyphTransTexUnit);
        }

        private void loadColorCodingTextures()
        {
            // All channels are uploaded to the same unit. The draw call binds the active one again
            // before drawing.
            for (int i = 0; i < colorCodingTextures.Length; i++)
            {
                colorCodingTextures[i].load(colorCodingTexUnit);
                colorCodingTextures[i].setNearest();
            }
        }

        private void loadColorCodingTransTex()
        {
            // Same 256-entry sampling as the magnitude transfer, but from the colour-coding
            // editor.
            colorCodingTransTex.setData(settings.ColorCodingSettings.getTransferModifier().generateRGBATransferFunction(DEFAULT_TRANSFER_TEX_LENGTH, TransferModifier.InterpolateMode.Linear), DEFAULT_TRANSFER_TEX_LENGTH);
            colorCodingTransTex.load(colorCodingTransTexUnit);
            colorCodingTransTex.setNearest();
        }

        private void resetInput()
        {
            // Restores the default zoom and clears both pan offsets and the drag anchor.
            initOrthoScale = ORTHOSCALE;
            orthoScale = ORTHOSCALE;
            orthoTransX = 0.0f;
            orthoTransY = 0.0f;
            initPos[0] = 0;
            initPos[1] = 0;
            lastTransPos[0] = 0.0f;
            lastTransPos[1] = 0.0f;
        }

        /// <summary>
        /// Replaces all data with a file's channels. Rendering is paused for the whole reload, and
        /// any failure returns early with the previous textures left in place.
        /// </summary>
        public void loadData(string filename, int maxSamples)
        {
            doRender = false;
            dataResolution = maxSamples;
            FlowData flow = new FlowData();
            //load data
            bool success = false;
            try
            {
                success = flow.loadDataset(filename);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            if (!success)
            {
                Console.WriteLine("Could not load file");
                doRender = true;
                return;
            }
            // The return values of the geometry calls are not used. Only the vector-length channel
            // index is checked, and a negative value means it could not be built.
            int pcX  = flow.createChannelGeometry(0);
            int pcY  = flow.createChannelGeometry(1);
            int vector = flow.createChannelVectorLength(0, 1, 2);
            if (vector < 0)
            {
                Console.WriteLine("Could not load file");
                doRender = true;
                return;
            }

            Console.WriteLine(flow.getChannel(vector).getValueNormPos(new Vec3(0.5f, 0.5f)));
            Console.ReadLine();
            //color coding channels
            int channelCount = flow.getChannelCount() - 3;
            settings.ColorCodingSettings.setChannelListItems(channelCount);
            // Channels 0..2 feed the velocity texture, so the colour-coding list holds the
            // remaining channels 3 and up. Example: 7 channels give 4 entries, read from indices
            // 3, 4, 5 and 6.
            colorCodingTextures = new Texture2DFloat[channelCount];
            colorCodingTransTex = new Texture1Drgba(gl);
            //load data to colorCoding channels
            for (int i = 0; i < channelCount; i++)
            {
                colorCodingTextures[i] = new Texture2DFloat(gl);
                // LinearMinMax stretches each channel between its own minimum and maximum.
                flow.writeToTexture(new int[] { i+3 }, colorCodingTextures[i], dataResolution, FlowData.MappingTypes.LinearMinMax);
            }
            //write data to texture
            loadColorCodingTextures();
            loadColorCodingTransTex();
            // LinearCentered is used for velocity. calcVelocityMagnitudeTex expects 0.5 to mean
            // zero.
            flow.writeToTexture(new int[] { 0, 1, 2 }, velocityTex, dataResolution, FlowData.MappingTypes.LinearCentered);
            loadVelocityTex();
            //create mag texture
            calcVelocityMagnitudeTex();
            loadVelocityMagTex();
            //genral and view settings and values
            dataAspectRatio = (float)velocityTex.Width / (float)velocityTex.Height;
            dataWidth = velocityTex.Width;
            dataHeight = velocityTex.Height;
            resetInput();
            resetScaleOrtho();
            setOrthoValues();
            resetDataDraw();
            //set streamlines
            loadStreamlines();
            // Set just before rendering resumes, so Control_MouseMove skips the next move.
            wasLoading = true; //need for ugly workaround to avoid przmping image after loading data
            doRender = true;
            Console.WriteLine("Data loaded.");
        }

        /// <summary>
        /// Builds a normalized magnitude image from the velocity texture in two passes. The first
        /// finds the largest length and the second divides every length by it.
        /// </summary>
        private void calcVelocityMagnitudeTex()
        {
            // This local shadows the field of the same name and is copied to it at the end.
            float maxMag = float.MinValue;
            float[] vector = velocityTex.Data;
            for (int i = 0; i < vector.Length; i += 3)
            {
                // Only the first two components count, each shifted so 0.5 becomes zero. Example:
                // stored (0.8, 0.9) becomes (0.3, 0.4), with length 0.5.
                Vec3 loc = new Vec3(vector[i] - 0.5f, vector[i + 1] - 0.5f, 0);
                float mag = loc.Length();
                if (mag > maxMag) maxMag = mag;
            }

            float[] mags = new float[velocityTex.Width * velocityTex.Height];
            int j = 0;
            for (int i = 0; i < vector.Length; i += 3)
            {
                Vec3 loc = new Vec3(vector[i] - 0.5f, vector[i + 1] - 0.5f, 0);
                // If every vector is zero, maxMag stays 0 and all cells become 0, avoiding a
                // division by zero.
                mags[j] = maxMag > 0 ? loc.Length() / maxMag : 0f;
                j++;
            }
            this.maxMag = maxMag;
            // One float per cell, with the same dimensions as the velocity texture.
            velocityMagTex.setData(mags, velocityTex.Width, velocityTex.Height);
            
        }
        /*-------------------paint methods---------------------*/
        public void paint()
        {
            // The viewport is refreshed lazily here, on the GL thread, rather than inside the
            // resize notification.
            if (windowSizeChanged)
            {
                setViewport();
            }
            gl.glClearColor(clearR, clearG, clearB, 0f);
            gl.glClear(GL.GL_COLOR_BUFFER_BIT | GL.GL_DEPTH_BUFFER_BIT);
            // Layers are drawn back to front. The depth values separate the quads, and the arrow
            // and glyph passes turn depth testing off so they always land on top.
            if (doRender)
            {
                if (doColorCoding)
                {
                    drawColorCoding();
                }
                if (doVelMag)
                {
                    drawVelMag();
                }
                if (doStreamline)
                {
                    drawStreamlines();
                }
                if (doArrowPlot)
                {
                    drawArrowPlot();
                }
            }
            // Reports at most one pending GL error per frame before the buffers are swapped.
            getError(gl);
            gl.wglSwapBuffers(glcontrol.GetHDC());
        }

        private void drawColorCoding()
        {
            // Each draw rebuilds the projection from the current zoom and pan, so input changes
            // show up on the next frame.
            setProjection();

            gl.glMatrixMode(GL.GL_MODELVIEW);
            gl.glPushMatrix();
            gl.glLoadIdentity();

            // activeChannel indexes the current channel array directly.
            drawFloatWithTFQuadGLSL(colorCodingTextures[activeChannel], colorCodingTransTex, colorCodingZDepth);

            gl.glPopMatrix();
        }

        private void drawVelMag()
        {
            setProjection();

            gl.glMatrixMode(GL.GL_MODELVIEW);
            gl.glPushMatrix();
            gl.glLoadIdentity();

            // The magnitude texture is already normalized to 0..1, so the transfer texture spans
            // the full range.
            drawFloatWithTFQuadGLSL(velocityMagTex, velocityMagTransTex, velocityMagZDepth);

            gl.glPopMatrix();
        }

        private void drawArrowPlot()
        {
            setProjection();

            gl.glMatrixMode(GL.GL_MODELVIEW);
            gl.glPushMatrix();
            gl.glLoadIdentity();

            //build Vertex Array (min, max point of quad)
            float[] pos = getDataPosXY();
            // The arrow grid uses the same extents as the data quads, so arrows line up with the
            // images below.
            float x = pos[0];
            float y = pos[1];
            drawPointSprites(velocityTex, new Vec3(-x, -y, arrowPlotZDepth), new Vec3(x, y, arrowPlotZDepth), arrowPlotResolution, arrowPlotResolution, arrowSize);

            gl.glPopMatrix();
        }

        private void drawStreamlines()
        {
            // Chooses the integration variant first, then the display mode. Glyph mapping skips
            // streamLinePlot entirely.
            if (doEuler)
            {
                if(slMode == SettingsStreamLines.DisplayMode.GlyphMapping){
                    glyphStreamlinePlot(streamlinesEuler);
                } else {
                    streamLinePlot(streamlinesEuler);
                }
            }
            else
            {
                if(slMode == SettingsStreamLines.DisplayMode.GlyphMapping){
                    glyphStreamlinePlot(streamlinesRunge);
                } else {
                    streamLinePlot(streamlinesRunge);
                }
            }
        }

        private void glyphStreamlinePlot(Streamlines sl)
        {
            setProjection();

            gl.glMatrixMode(GL.GL_MODELVIEW);
            gl.glPushMatrix();
            gl.glLoadIdentity();
            float[] pos = getDataPosXY(); //stream lines span [-aspect/2, aspect/2] x [-0.5, 0.5]
            // pos[0]/pos[1] always equals the data aspect ratio, so one uniform scale by 2·pos[1]
            // maps the streamline extent onto the data quad in both landscape and portrait data.
            gl.glScalef(2 * pos[1], 2 * pos[1], 1f);

            // Example: pos[1] of 0.35 gives sprites of 300 × 0.7 = 210 at the default glyphSize.
            drawStreamlineGlyphs(glyphTex, sl, glyphSize * 2 * pos[1]); //glyphs shrink with their segments
            
            gl.glPopMatrix();
        }

        private void streamLinePlot(Streamlines sl)
        {
            setProjection();

            gl.glMatrixMode(GL.GL_MODELVIEW);
            gl.glPushMatrix();
            gl.glLoadIdentity();
            float[] pos = getDataPosXY(); //stream lines span [-aspect/2, aspect/2] x [-0.5, 0.5]
            gl.glScalef(2 * pos[1], 2 * pos[1], 1f);

            gl.glLineWidth(streamlineWidth);
            // If the mode matches none of the four cases, nothing is drawn.
            if (sl != null)
            {
                switch (slMode)
                {
                    case SettingsStreamLines.DisplayMode.Tapering:
                        sl.drawWithSize(sizeScale, streamlinesZDepth);
                        break;
                    case SettingsStreamLines.DisplayMode.LicModulo:
                        sl.drawLic(true, licN, streamlinesZDepth);
                        break;
                    case SettingsStreamLines.DisplayMode.LicSinus:
                        sl.drawLic(false, licN, streamlinesZDepth);
                        break;
                    case SettingsStreamLines.DisplayMode.Standard:
                        sl.draw(streamlinesZDepth);
                        break;
                }
            }

            gl.glPopMatrix();
        }

       
        /// <summary>
        /// Fixed-function variant: binds the texture and draws the quad with no shader.
        /// </summary>
        private void drawTexturedQuadFF(Texture2D tex, float z)
        {
            tex.bind();
            drawQuad(tex.MaxTexCoordWidth, tex.MaxTexCoordHeight, z);
            tex.unbind();
        }
        

        private void drawTexturedQuadGLSL(Texture2D tex, float z)
        {
            // The shader is chosen by the texture's runtime class. Any other Texture2D type throws
            // instead of drawing untextured.
            Shader shader; 
            if(tex is Texture2DFloat){
                shader = floatTexShader;
            } else if(tex is Texture2Drgb){
                shader = rgbTexShader;
            } else if(tex is Texture2Drgba){
                shader = rgbaTexShader;
            } else {
                throw new System.Exception("No shader for unknown texture class available");
            }
            shader.bind();
            int floatTex = shader.getUniformLocation("tex");
            gl.glUniform1i(floatTex, tex.TextureUnit);
            tex.bind();

            drawQuad(tex.MaxTexCoordWidth, tex.MaxTexCoordHeight, z);

            tex.unbind();
            shader.unbind();
        }

        /// <summary>
        /// Draws a scalar texture coloured through a 1D transfer texture. The two sampler uniforms
        /// are pointed at each texture's unit before both are bound, and everything is released in
        /// reverse order.
        /// </summary>
        private void drawFloatWithTFQuadGLSL(Texture2DFloat floatTex, Texture1Drgba tfTex, float z)
        {
            Shader shader = floatWithTFTexShader;
            shader.bind();
            int floatTexId = shader.getUniformLocation("tex");
            gl.glUniform1i(floatTexId, floatTex.TextureUnit);
            int tfTexId = shader.getUniformLocation("tfTex");
            gl.glUniform1i(tfTexId, tfTex.TextureUnit);
            floatTex.bind();
            tfTex.bind();

            drawQuad(floatTex.MaxTexCoordWidth, floatTex.MaxTexCoordHeight, z);

            tfTex.unbind();
            floatTex.unbind();
            shader.unbind();
        }
        
        /*-------------------aux paint methods---------------------*/
        private void drawQuad(float maxTexX, float maxTexY, float z)
        {
            //build Vertex Array (min, max point of quad)
            float[] pos = getDataPosXY();
            // The quad is centred on the origin with half-extents from getDataPosXY, so the zoom
            // and pan in the projection move it.
            float x = pos[0];
            float y = pos[1];
            
            // Vertices go counter-clockwise from bottom-left so the front face survives back-face
            // culling. Texture coordinates run only up to the texture's MaxTexCoord values.
            gl.glBegin(GL.GL_QUADS);

            gl.glTexCoord2f(0f, 0f);
            gl.glVertex3f(-x, -y, z);

            gl.glTexCoord2f(maxTexX, 0f);
            gl.glVertex3f(x, -y, z);

            gl.glTexCoord2f(maxTexX, maxTexY);
            gl.glVertex3f(x, y, z);

            gl.glTexCoord2f(0f, maxTexY);
            gl.glVertex3f(-x, y, z);

            gl.glEnd();

        }

        /// <summary>
        /// Returns the data quad's half-width and half-height. The shorter side gets dataDrawScale
        /// and the longer side is stretched by the aspect ratio. Example: aspect 2 and scale 0.35
        /// give (0.7, 0.35).
        /// </summary>
        private float[] getDataPosXY()
        {
            float[] pos = new float[2];
            float x = dataDrawScale;
            float y = x;
            if (dataAspectRatio < 1) y = y * (1f / dataAspectRatio); else x = x * dataAspectRatio;
            pos[0] = x;
            pos[1] = y;
            return pos;
        }

        /// <summary>
        /// Fits the data quad inside the ortho window minus BORDER. It starts from 0.5, shrinks
        /// along whichever axis overflows while keeping the aspect, then stores the shorter
        /// half-extent. Example: aspect 2 and an 800×600 window (orthoX 0.8, orthoY 0.6) give x =
        /// 1.0, which becomes 0.7, so y = 0.35 and the stored scale is 0.35.
        /// </summary>
        private void resetDataDraw()
        {
            dataDrawScale = 0.5f;
            float x = dataDrawScale;
            float y = x;
            if (dataAspectRatio < 1) y = y * (1f / dataAspectRatio); else x = x * dataAspectRatio;
            if (orthoX < x)
            {
                float o = orthoX - BORDER;
                y = y * (o / x);
                x = o;
            }
            if (orthoY < y)
            {
                float o = orthoY - BORDER;
                x = x * (o / y);
                y = o;
            }
            // Storing the smaller value matches getDataPosXY, which stretches the other side by
            // the aspect ratio again.
            if (x > y) dataDrawScale = y; else dataDrawScale = x;
        }

        private void drawPointSprites(Texture2D tex, Vec3 minPos, Vec3 maxPos, int xRes, int yRes, float size)
        {

            // Without a usable arrow shader, the layer is silently skipped.
            if (!arrowPlotShader.Valid) return;
            gl.glDisable(GL.GL_DEPTH_TEST);

            // The grid is inset by arrowPlotBorder on all sides. Texture coordinates are inset by
            // the same fraction of the grid size, so each arrow samples the velocity under it.
            float x = minPos[0] + arrowPlotBorder;
            float y = minPos[1] + arrowPlotBorder;
            float y_save = y;
            float w = maxPos[0] - arrowPlotBorder - x;
            float h = maxPos[1] - arrowPlotBorder - y;

            // xRes intervals give xRes + 1 points per row, so both inset edges get an arrow.
            float xStep = w / xRes;
            float yStep = h / yRes;

            float xTexBorder = arrowPlotBorder / w;
            float yTexBorder = arrowPlotBorder / h;
            float tx = 0.0f + xTexBorder;
            float ty_save = 0.0f + yTexBorder;
            float ty = ty_save;
            float xTexStep = (tex.MaxTexCoordWidth - 2 * xTexBorder) / xRes;
            float yTexStep = (tex.MaxTexCoordHeight - 2 * yTexBorder) / yRes;

            arrowPlotShader.bind();
            int tex2DTex = arrowPlotShader.getUniformLocation("arrowTex");
            gl.glUniform1i(tex2DTex, arrowTex.TextureUnit);
            int tex1DTex = arrowPlotShader.getUniformLocation("transfer");
            gl.glUniform1i(tex1DTex, arrowPlotTransTex.TextureUnit);
            int texVec = arrowPlotShader.getUniformLocation("velocity");
            gl.glUniform1i(texVec, tex.TextureUnit);
            int color = arrowPlotShader.getUniformLocation("color");
            // The colour uniform is fixed to red here; it is not taken from the settings.
            float[] arrowColor = new float[] { 1f, 0f, 0f }; //red
            gl.glUniform3fv(color, 1, arrowColor);
            int maximalMag = arrowPlotShader.getUniformLocation("maxMag");
            // Lets the shader relate sampled velocities to the field's largest magnitude.
            gl.glUniform1f(maximalMag, maxMag);
            int sizeF = arrowPlotShader.getUniformLocation("size");
            gl.glUniform1f(sizeF, size);

            arrowTex.bind();
            arrowPlotTransTex.bind();
            tex.bind();

            gl.glBegin(GL.GL_POINTS);
            // Iterates columns outward and rows inward. After each column, y and ty are restored
            // from their saved starting values.
            for (int i = 0; i <= xRes; i++)
            {
                for (int j = 0; j <= yRes; j++)
                {
                    gl.glTexCoord2f(tx, ty);
                    gl.glVertex3f(x, y, minPos[2]);
                    y += yStep;
                    ty += yTexStep;
                }
                x += xStep;
                tx += xTexStep;
                y = y_save;
                ty = ty_save;
            }
            gl.glEnd();
            tex.unbind();
            arrowPlotTransTex.unbind();
            arrowTex.unbind();
            arrowPlotShader.unbind();
            gl.glEnable(GL.GL_DEPTH_TEST);
        }
        private void drawStreamlineGlyphs(Texture2D tex, Streamlines streamlines, float size)
        {
            // The glyph pass follows the same pattern as the arrows: it returns early without a
            // valid shader and turns depth testing off while drawing.
            if (!glyphPlotShader.Valid) return;
            gl.glDisable(GL.GL_DEPTH_TEST);
            glyphPlotShader.bind();
            int tex2DTex = glyphPlotShader.getUniformLocation("glyphTex");
            gl.glUniform1i(tex2DTex, tex.TextureUnit);
            int color = glyphPlotShader.getUniformLocation("color");
            float[] streamColor = new float[] { 
                streamlineColor[0], 
                streamlineColor[1], 
                streamlineColor[2] }; 
            gl.glUniform3fv(color, 1, streamColor);
            int sizeF = glyphPlotShader.getUniformLocation("size");
            gl.glUniform1f(sizeF, size);
            tex.bind();
            gl.glBegin(GL.GL_POINTS);
            //draw glyphs
            Streamlines.Streamline[] sl = streamlines.StreamlineArray;
            // Every streamline must already be finalized; one unfinalized line aborts the frame
            // with an exception after glBegin.
            for (int i = 0; i < sl.Length; i++)
            {
                if (!sl[i].final())     throw new Exception("Streamline not ready for Rendering please call finalizeForRendering() first");
                Vec3[] v = sl[i].getRenderPoints();
                // One glyph per segment, so a line with n render points gives n − 1 glyphs.
                for (int j = 0; j < v.Length-1; j++)
                {
                    Vec3 dir = v[j + 1] - v[j];
                    // The segment direction, shifted by 0.5, is passed in the texture coordinate,
                    // which is how the shader receives each glyph's orientation.
                    gl.glTexCoord2f(dir[0] +0.5f,dir[1] +0.5f);
                    dir = dir / 2;
                    // The glyph is centred on the segment's midpoint.
                    Vec3 p = v[j] + dir;
                    gl.glVertex3f(p[0],p[1], streamlinesZDepth);
                }
            }
            gl.glEnd();
            tex.unbind();
            glyphPlotShader.unbind();
            gl.glEnable(GL.GL_DEPTH_TEST);
        }

        /*-------------------viewport methods---------------------*/
        private void setViewport()
        {
            // Rereads the control size, which also clears windowSizeChanged, then matches the
            // viewport to it.
            updateWindowVars();
            gl.glViewport(0, 0, windowWidth, windowHeight);
        }
        private void updateWindowVars()
        {
            windowWidth = glcontrol.Width;
            windowHeight = glcontrol.Height;
            // A window taller than it is wide gives an aspect below 1, which setOrthoValues uses
            // to extend the vertical extent instead.
            windowAspectRatio = (float)windowWidth / (float)windowHeight;
            windowSizeChanged = false;
        }
        private void setProjection()
        {
            gl.glMatrixMode(GL.GL_PROJECTION);
            gl.glLoadIdentity();
            setOrthoValues();
            // The visible world rectangle is centred on the pan offset. Depth runs from 0 to 10,
            // which contains all layer z values from -1 to -4.
            gl.glOrtho(-orthoX + orthoTransX, orthoX + orthoTransX, -orthoY + orthoTransY, orthoY + orthoTransY, 0, 10);
        }
        private void setOrthoValues()
        {
            // The shorter window side gets orthoScale and the longer side is stretched, so world
            // units stay square. Example: 800×600 with scale 0.6 gives orthoX 0.8 and orthoY 0.6.
            if (windowAspectRatio < 1)
            {
                orthoX = orthoScale;
                orthoY = orthoScale * (1f / windowAspectRatio);
            }
            else
            {
                orthoX = orthoScale * windowAspectRatio;
                orthoY = orthoScale;
            }
        }
        private void resetScaleOrtho()
        {
            orthoScale = ORTHOSCALE;
        }
        /*-------------------misc methods---------------------*/
        public static void getError(GL gl)
        {
            // glGetError returns and clears one error flag. Only that single code is printed by
            // this call.
            int error = gl.glGetError();
            if (error != GL.GL_NO_ERROR)
            {
                switch (error)
                {
                    case GL.GL_INVALID_ENUM:
                        Console.WriteLine("GLenum argument out of range"); break;
                    case GL.GL_INVALID_VALUE:
                        Console.WriteLine("Numeric argument out of range"); break;
                    case GL.GL_INVALID_OPERATION:
                        Console.WriteLine("Operation illegal in current state"); break;
                    case GL.GL_STACK_OVERFLOW:
                        Console.WriteLine("Command would cause a stack overflow"); break;
                    case GL.GL_STACK_UNDERFLOW:
                        Console.WriteLine("Command would cause a stack underflow"); break;
                    case GL.GL_OUT_OF_MEMORY:
                        Console.WriteLine("Not enough memory left to execute command"); break;
                    case GL.GL_TABLE_TOO_LARGE:
                        Console.WriteLine("GL table to large"); break;
                    default:
                        Console.WriteLine("Unknown GL error"); break;
                }
            }
        }
        public void sizeChanged()
        {
            // Only marks the size as stale; paint applies it on the next frame.
            windowSizeChanged = true;
        }
        public void zoomIn()
        {
            // Each step shrinks the half-extent by 0.05. A step that would reach BORDER or below
            // is refused.
            float zoom = orthoScale - orthoScaleStep;
            if (zoom > BORDER) orthoScale = zoom;
        }
        public void zoomOut()
        {
            // A step is refused unless the result stays strictly below initOrthoScale, so the view
            // cannot zoom out past its starting scale.
            float zoom = orthoScale + orthoScaleStep;
            if (zoom < initOrthoScale) orthoScale = zoom;
        }

        /// <summary>
        /// Builds a dim × dim × 3 array in which each cell stores its own centred grid position (i,
        /// −j, 0). Each x and y is then scaled into 0..1 around 0.5 by dividing by twice its
        /// largest absolute value.
        /// </summary>
        private float[] getCircleField(int dim)
        {
            float[] ret = new float[dim * dim * 3];
            int k = 0;
            // Cell centres run from −dim/2 + 0.5 to dim/2 − 0.5. Example: dim 100 gives −49.5 …
            // 49.5.
            for (float i = -(float)dim / 2 + 0.5f; i <= (float)dim / 2 - 0.5f; i++)
            {
                for (float j = -(float)dim / 2 + 0.5f; j <= (float)dim / 2 - 0.5f; j++)
                {
                    Vec3 loc = new Vec3(i, -j, 0);
                    ret[k] = loc[0];
                    k++;
                    ret[k] = loc[1];
                    k++;
                    ret[k] = loc[2];
                    k++;
                }
            }
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            // The loop advances by 2 and the body adds 1, so each pass reads one cell's x and y
            // and skips its z.
            for (int i = 0; i < ret.Length; i += 2)
            {
                if (Math.Abs(ret[i]) > maxX) maxX = Math.Abs(ret[i]);
                i++;
                if (Math.Abs(ret[i]) > maxY) maxY = Math.Abs(ret[i]);
            }
        

            float maxVal = 2 * maxX;
            float ratioW = 2 * maxY;
            for (int i = 0; i < ret.Length; i += 2)
            {
                // Example: x = 49.5 with maxX 49.5 becomes 49.5/99 + 0.5 = 1.0, and −49.5 becomes
                // 0.0.
                ret[i] = ret[i] / maxVal;
                ret[i] = ret[i] + 0.5f;
                i++;
                ret[i] = ret[i] / ratioW;
                ret[i] = ret[i] + 0.5f;
            }
            return ret;
        }
    }
}
