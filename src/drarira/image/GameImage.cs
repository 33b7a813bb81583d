/*
 * Holds the drawing state of one on-screen image: position, angle d, scale s, RGB tint, alpha,
 * additive flag, anchor, animation number and frame, plus the width and height of its source. init
 * resets those drawing fields to their defaults and then takes the size from the animation manager
 * or the resource manager according to div; scale and color only overwrite fields.
 */
namespace drarira.image
{

	public class GameImage
	{

		public float d;

		public string id;

		public GameImage.ImageDiv div;

		public int animeNo;

		public int frame;

		public byte r = 255;

		public byte g = 255;

		public byte b = 255;

		public float x;

		public float y;

		public bool addMode;

	    public float width;

        public float height;

		public Microsoft.Xna.Framework.Vector2 s = new Microsoft.Xna.Framework.Vector2(1f, 1f);

		public byte a = 255;

		public string msg;

		public GameImage.Anchor anchor;

		// hikaru の animeNo (Content/anime/animation_conf.xml)
		public const int INDEX_ANIME_C = 0;

		public const int INDEX_ANIME_LSMALL = 1;

		public const int INDEX_ANIME_L = 2;

		public const int INDEX_ANIME_RSMALL = 3;

		public const int INDEX_ANIME_R = 4;

        public GameImage()
        {
        }

		/// <summary>
		/// For Animation the size comes from frame 0 of animeNo, for AnimationImage from the image
		/// list entry named id, and for Image from the texture's pixel size; for Msg no branch
		/// runs, so width and height keep whatever values they held before. msg is not reset here.
		/// </summary>
		public void init(string id, GameImage.ImageDiv div, int animeNo)
		{
			this.id = id;
			this.div = div;
			this.animeNo = animeNo;
			this.d = 0f;
			this.s.X = this.s.Y = 1f;
			this.frame = 0;
			this.a = 255;
			this.r = 255;
			this.g = 255;
			this.b = 255;
			this.addMode = false;
			this.x = 0f;
			this.y = 0f;
			this.anchor = GameImage.Anchor.Center;
			if (div == GameImage.ImageDiv.Animation) {
				drarira.animation.AnimationImageData image = drarira.canvas.GameManager.animationManager.getImage(id, animeNo, 0);
				this.width = image.w;
				this.height = image.h;
				return;
			}
			if (div == GameImage.ImageDiv.AnimationImage) {
				drarira.animation.AnimationImageData animationImageData = drarira.canvas.GameManager.animationManager.imageList[id];
				this.width = animationImageData.w;
				this.height = animationImageData.h;
				return;
			}
			if (div == GameImage.ImageDiv.Image) {
				Microsoft.Xna.Framework.Graphics.Texture2D texture = drarira.xna_component.ResourceManager.getInstance().getTexture(id);
				this.width = texture.Width;
				this.height = texture.Height;
			}
		}

		public void scale(float s)
		{
            this.s = new Microsoft.Xna.Framework.Vector2(s, s);
		}

		public void scale(float sx, float sy)
		{
            this.s = new Microsoft.Xna.Framework.Vector2(sx, sy);
		}

		public void color(byte r, byte g, byte b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public enum ImageDiv
		{
			Animation,
			AnimationImage,
			Image,
			Msg
		}

		public enum Anchor
		{
			Left,
			Center,
			Right
		}
	}
}
