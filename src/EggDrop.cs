/*
 * Shows the cracked-egg sprite at the spot of a missed egg. The form builds it from the missed
 * egg's final eggPos, which picks its offset and flip. The drop timer's first tick calls Advance,
 * which sets Waste; DrawGLScene then stops drawing it, and the next tick discards it.
 */
using OpenGLES;

namespace Eggs
{
    public class EggDrop
    {
        #region points and texCoods
        /// <summary>
        /// A 1.25 by 2 unit quad hung mostly below its origin, with y running from -1.8 to 0.2.
        /// </summary>
        float[] points = { 
			-1.125f, -1.8f,
			 0.125f, -1.8f,
			-1.125f,  0.2f,
			 0.125f,  0.2f
		};

        #endregion

        public enum Status
        {
            Good,
            Delete,
            Waste
        }

        public Status status;
        private bool mirrorAxisX = false;
        private bool mirrorAxisY = false;

        public frmGame.ObjectPos eggPos;

        private float eggX, eggY;

        public EggDrop(frmGame.ObjectPos pos)
        {
            status = EggDrop.Status.Good;
            eggPos = pos;
            switch (eggPos)
            {
                case frmGame.ObjectPos.UpLeft:
                    eggX = 1.4f;
                    eggY = 1.9f + frmGame.glhOffset;
                    break;
                case frmGame.ObjectPos.DownLeft:
                    eggX = 1.4f;
                    eggY = 3.1f + frmGame.glhOffset;
                    break;
                case frmGame.ObjectPos.UpRight:
                    eggX = 3.7f;
                    eggY = 0.5f + frmGame.glhOffset;
                    mirrorAxisX = true;
                    mirrorAxisY = true;
                    break;
                case frmGame.ObjectPos.DownRight:
                    eggX = 3.7f;
                    eggY = 1.7f + frmGame.glhOffset;
                    mirrorAxisX = true;
                    break;
            }
        }

        /// <summary>
        /// The only status change: one call moves Good to Waste.
        /// </summary>
        public void Advance()
        {
            status = EggDrop.Status.Waste;
        }

        public void Draw()
        {
            OpenGLES.gl.PushMatrix();
            OpenGLES.gl.Translatef(eggX, eggY, 0);
            // Same flip rule as Egg: the scale is -1 on any axis whose mirror flag is false.
            OpenGLES.gl.Scalef(mirrorAxisX ? 1.0f : -1.0f, mirrorAxisY ? 1.0f : -1.0f, 1);

            Eggs.Draw.Rectangle(points, Texture.eggCrack, Eggs.Draw.TexCoords);
            OpenGLES.gl.PopMatrix();
        }
    }
}
