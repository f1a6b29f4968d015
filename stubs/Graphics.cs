// Stand-in for XNA 3.1's renderer (Microsoft.Xna.Framework.Graphics): it draws no pixels. The device,
// render targets, effects, vertex declarations and models take their calls and keep what is set on
// them. The texts given to SpriteBatch.DrawString are gathered over each frame; whenever a frame's
// list of texts and colours differs from the last one printed, it is printed as one line.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// GraphicsDevice is the hub. SpriteBatch.DrawString feeds it text through AddText, and
    /// PrintFrame, called once a frame, joins and clears that list, so text drawn after one frame's
    /// PrintFrame counts toward the next frame. DrawUserPrimitives only checks its arguments
    /// against VertexDeclaration and adds to PrimitiveCount. SpriteBatch and Effect each keep a
    /// begun flag that enforces the order Begin, then draws, then End, and an EffectPass may begin
    /// only while its Effect has begun. Effect makes its techniques and parameters on first lookup
    /// by name, and ModelMesh.Draw walks the Begin and End order itself.
    /// </summary>
    public enum CullMode { None, CullClockwiseFace, CullCounterClockwiseFace }
    public enum DepthFormat { Depth24 }
    public enum ShaderProfile { PS_2_0 }
    public enum MultiSampleType { None, FourSamples }
    public enum SurfaceFormat { Color }
    public enum PrimitiveType { PointList, LineList, TriangleList }
    public enum SpriteBlendMode { None, AlphaBlend }
    public enum SpriteSortMode { Deferred, Immediate }
    public enum SaveStateMode { None }
    public enum SpriteEffects { None }

    [Serializable]
    public struct Color
    {
        private byte r, g, b, a;

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public Color(int r, int g, int b, int a)
        {
            this.r = (byte)r;
            this.g = (byte)g;
            this.b = (byte)b;
            this.a = (byte)a;
        }

        public byte R { get { return r; } }
        public byte G { get { return g; } }
        public byte B { get { return b; } }
        public byte A { get { return a; } set { a = value; } }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
    }

    public struct Viewport
    {
        public int Width;
        public int Height;

        public float AspectRatio { get { return (float)Width / (float)Height; } }
    }

    public class RenderState
    {
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public bool PointSpriteEnable { get; set; }
    }

    public class TextureCollection
    {
        private Texture[] textures = new Texture[16];

        public Texture this[int index]
        {
            get { return textures[index]; }
            set { textures[index] = value; }
        }
    }

    public class GraphicsDevice
    {
        private PresentationParameters presentationParameters;
        private Viewport viewport;
        private RenderState renderState = new RenderState();
        private TextureCollection textures = new TextureCollection();
        private RenderTarget2D[] renderTargets = new RenderTarget2D[4];
        private List<string> frameTexts = new List<string>();
        private string lastPrinted = "";

        internal GraphicsDevice(PresentationParameters presentationParameters)
        {
            this.presentationParameters = presentationParameters;
            viewport.Width = presentationParameters.BackBufferWidth;
            viewport.Height = presentationParameters.BackBufferHeight;
        }

        public Viewport Viewport { get { return viewport; } }
        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
        public RenderState RenderState { get { return renderState; } }
        public TextureCollection Textures { get { return textures; } }
        public VertexDeclaration VertexDeclaration { get; set; }

        /// <summary>
        /// Primitives drawn so far.
        /// </summary>
        public int PrimitiveCount { get; private set; }

        /// <summary>
        /// Nothing is cleared here, whereas XNA fills the render target with the colour.
        /// </summary>
        public void Clear(Color color) { }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            renderTargets[renderTargetIndex] = renderTarget;
        }

        public void ResolveBackBuffer(ResolveTexture2D resolveTarget)
        {
            // Only the null check is done here, and the texture's contents never change, whereas
            // XNA copies the back buffer into resolveTarget.
            if (resolveTarget == null)
            {
                throw new ArgumentNullException("resolveTarget");
            }
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount)
        {
            if (primitiveCount <= 0)
            {
                throw new ArgumentOutOfRangeException("primitiveCount");
            }
            int vertices = primitiveCount;
            switch (primitiveType)
            {
                case PrimitiveType.LineList: vertices = primitiveCount * 2; break;
                case PrimitiveType.TriangleList: vertices = primitiveCount * 3; break;
            }
            if (VertexDeclaration == null || vertexOffset < 0 || vertexOffset + vertices > vertexData.Length)
            {
                throw new InvalidOperationException("DrawUserPrimitives: no vertex declaration, or too few vertices");
            }
            PrimitiveCount += primitiveCount;
        }

        internal void AddText(string text, Color color)
        {
            frameTexts.Add(text.Replace("\n", "\\n") + " #" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2"));
        }

        /// <summary>
        /// Prints the frame's texts when they differ from the last ones printed.
        /// </summary>
        internal void PrintFrame(int frame)
        {
            string texts = string.Join(" | ", frameTexts);
            frameTexts.Clear();
            if (texts != lastPrinted)
            {
                lastPrinted = texts;
                Console.WriteLine(texts.Length == 0 ? frame.ToString() : frame + " | " + texts);
            }
        }
    }

    public abstract class Texture
    {
    }

    public class Texture2D : Texture
    {
        private int width;
        private int height;

        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width { get { return width; } }
        public int Height { get { return height; } }
    }

    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(width, height)
        {
        }
    }

    public class RenderTarget2D
    {
        private Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
            texture = new Texture2D(width, height);
        }

        public int Width { get { return texture.Width; } }
        public int Height { get { return texture.Height; } }

        public Texture2D GetTexture()
        {
            return texture;
        }
    }

    public class SpriteFont
    {
        public float Spacing { get; set; }
    }

    public class SpriteBatch : IDisposable
    {
        private GraphicsDevice graphicsDevice;
        private bool begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        public void Begin() { Begin(SpriteBlendMode.AlphaBlend); }
        public void Begin(SpriteBlendMode blendMode) { Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None); }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
            {
                throw new InvalidOperationException("Begin cannot be called again until End has been called.");
            }
            begun = true;
        }

        public void End()
        {
            CheckBegun();
            begun = false;
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            CheckBegun();
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            DrawString(spriteFont, text, position, color, 0, Vector2.Zero, new Vector2(1, 1), SpriteEffects.None, 0);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            CheckBegun();
            if (spriteFont == null || text == null)
            {
                throw new ArgumentNullException(spriteFont == null ? "spriteFont" : "text");
            }
            graphicsDevice.AddText(text, color);
        }

        private void CheckBegun()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Begin must be called before End or a draw.");
            }
        }

        public void Dispose() { }
    }

    public class EffectPool
    {
    }

    public class EffectParameter
    {
        private string name;
        private object value;
        private EffectParameterCollection elements;

        internal EffectParameter(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        /// <summary>
        /// The placeholder's array parameters have 15 elements, the tap count of the bloom kernel.
        /// </summary>
        public EffectParameterCollection Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new EffectParameterCollection();
                    for (int i = 0; i < 15; i++)
                    {
                        elements.Add(new EffectParameter(name + "[" + i + "]"));
                    }
                }
                return elements;
            }
        }

        public void SetValue(float value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
        public void SetValue(float[] value) { SetArray(value, value.Length); }
        public void SetValue(Vector2[] value) { SetArray(value, value.Length); }

        private void SetArray(object array, int length)
        {
            if (length > Elements.Count)
            {
                throw new InvalidCastException("Too many elements for parameter " + name);
            }
            value = array;
        }

        public float GetValueSingle() { return (float)value; }
        public float[] GetValueSingleArray(int count) { return ((float[])value)[..count]; }
        public Vector3 GetValueVector3() { return (Vector3)value; }
    }

    public class EffectParameterCollection
    {
        private List<EffectParameter> parameters = new List<EffectParameter>();

        public int Count { get { return parameters.Count; } }

        internal void Add(EffectParameter parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// The placeholder answers every name.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter = parameters.Find(delegate(EffectParameter p) { return p.Name == name; });
                // An unknown name adds and returns a new parameter here, whereas XNA returns null,
                // so a misspelt parameter name raises no error in this stub.
                if (parameter == null)
                {
                    parameter = new EffectParameter(name);
                    parameters.Add(parameter);
                }
                return parameter;
            }
        }
    }

    public class EffectPass
    {
        private Effect effect;
        private bool begun;

        internal EffectPass(Effect effect)
        {
            this.effect = effect;
        }

        public void Begin()
        {
            if (!effect.IsBegun || begun)
            {
                throw new InvalidOperationException("EffectPass.Begin outside Effect.Begin or twice");
            }
            begun = true;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("EffectPass.End without Begin");
            }
            begun = false;
        }
    }

    public class EffectPassCollection
    {
        private EffectPass[] passes;

        internal EffectPassCollection(Effect effect)
        {
            // Every technique has exactly one pass here, whereas in XNA the effect file decides
            // how many passes there are.
            passes = new EffectPass[] { new EffectPass(effect) };
        }

        public EffectPass this[int index] { get { return passes[index]; } }
    }

    public class EffectTechnique
    {
        private EffectPassCollection passes;

        internal EffectTechnique(Effect effect)
        {
            passes = new EffectPassCollection(effect);
        }

        public EffectPassCollection Passes { get { return passes; } }
    }

    public class EffectTechniqueCollection
    {
        private Effect effect;
        private Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();

        internal EffectTechniqueCollection(Effect effect)
        {
            this.effect = effect;
        }

        /// <summary>
        /// The placeholder answers every name.
        /// </summary>
        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                // An unknown technique name is created on the spot here, whereas XNA returns null.
                if (!techniques.TryGetValue(name, out technique))
                {
                    technique = new EffectTechnique(effect);
                    techniques.Add(name, technique);
                }
                return technique;
            }
        }
    }

    public class Effect : IDisposable
    {
        private EffectParameterCollection parameters = new EffectParameterCollection();
        private EffectTechniqueCollection techniques;
        private bool begun;

        internal Effect()
        {
            techniques = new EffectTechniqueCollection(this);
            CurrentTechnique = techniques["Default"];
        }

        public EffectParameterCollection Parameters { get { return parameters; } }
        public EffectTechniqueCollection Techniques { get { return techniques; } }
        public EffectTechnique CurrentTechnique { get; set; }
        internal bool IsBegun { get { return begun; } }

        public void Begin()
        {
            if (begun)
            {
                throw new InvalidOperationException("Effect.Begin called twice");
            }
            begun = true;
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidOperationException("Effect.End without Begin");
            }
            begun = false;
        }

        public void Dispose() { }
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice graphicsDevice, EffectPool effectPool)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public bool VertexColorEnabled { get; set; }
    }

    public struct VertexElement
    {
        public short Offset;

        public VertexElement(short offset)
        {
            Offset = offset;
        }
    }

    public class VertexDeclaration : IDisposable
    {
        private VertexElement[] elements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
            this.elements = elements;
        }

        public void Dispose() { }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public static readonly VertexElement[] VertexElements = { new VertexElement(0), new VertexElement(12) };
    }

    public struct VertexPositionTexture
    {
        public Vector3 Position;
        public Vector2 TextureCoordinate;

        public VertexPositionTexture(Vector3 position, Vector2 textureCoordinate)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
        }

        public static readonly VertexElement[] VertexElements = { new VertexElement(0), new VertexElement(12) };
    }

    public class ModelBone
    {
        private int index;

        internal ModelBone(int index)
        {
            this.index = index;
        }

        public int Index { get { return index; } }
    }

    public class ModelMesh
    {
        private List<Effect> effects = new List<Effect>();
        private ModelBone parentBone;

        internal ModelMesh(ModelBone parentBone)
        {
            this.parentBone = parentBone;
            effects.Add(new Effect());
        }

        public List<Effect> Effects { get { return effects; } }
        public ModelBone ParentBone { get { return parentBone; } }

        public void Draw()
        {
            // Each effect's first pass is only begun and ended and nothing is drawn, whereas XNA
            // draws the mesh parts with their effects.
            foreach (Effect effect in effects)
            {
                effect.Begin();
                effect.CurrentTechnique.Passes[0].Begin();
                effect.CurrentTechnique.Passes[0].End();
                effect.End();
            }
        }
    }

    /// <summary>
    /// The placeholder model: two meshes, each with one effect and a bone of its own.
    /// </summary>
    public class Model
    {
        private List<ModelMesh> meshes = new List<ModelMesh>();
        private List<ModelBone> bones = new List<ModelBone>();

        internal Model()
        {
            for (int i = 0; i < 2; i++)
            {
                bones.Add(new ModelBone(i));
                meshes.Add(new ModelMesh(bones[i]));
            }
        }

        public List<ModelMesh> Meshes { get { return meshes; } }
        public List<ModelBone> Bones { get { return bones; } }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms.Length < bones.Count)
            {
                throw new ArgumentOutOfRangeException("destinationBoneTransforms");
            }
            // Every bone gets the identity matrix here, whereas XNA gives each bone its transform
            // combined with those of its parents.
            for (int i = 0; i < bones.Count; i++)
            {
                destinationBoneTransforms[i] = Matrix.Identity;
            }
        }
    }
}
