/*
 * Models one egg in flight. The constructor picks a random position whose slot in the form's
 * static eggLocations array is still default, writes a value there, and sets start coordinates and
 * flip flags for that position. The form's move timer calls Advance once per tick. When a
 * position-specific limit is crossed, Advance moves the slot mark and eggPos to another position
 * and sets status to Delete, which the form then scores. Draw places the quad at eggX, eggY with
 * that position's flip.
 */
using System;
using OpenGLES;

namespace Eggs
{
    public class Egg
    {
        #region points and texCoods
        /// <summary>
        /// A 1 by 0.8 unit quad centred on the origin; Draw translates it to eggX, eggY.
        /// </summary>
        float[] points = { 
			-0.5f, -0.4f,
			 0.5f, -0.4f,
			-0.5f,  0.4f,
			 0.5f,  0.4f
		};
    

        #endregion

        public enum Status
        {
            Good,
            Delete,
            New,
            Waste
        }

        public Status status;
        private bool mirrorAxisX = false;
        private bool mirrorAxisY = false;

        public frmGame.ObjectPos eggPos;

        private float eggX, eggY;

        /// <summary>
        /// It draws positions 0 to 3 until one's eggLocations slot equals default(Point), then
        /// stores a Point built from that index there. Advance and the form's removal loop later
        /// set slots back to default.
        /// </summary>
        public Egg()
        {
            status = Egg.Status.New;
            Random rand = new Random(DateTime.Now.Millisecond);
            while (true)
            {
                eggPos = (frmGame.ObjectPos)Enum.ToObject(typeof(frmGame.ObjectPos), rand.Next(0, 4));
                if (frmGame.eggLocations[(int)eggPos] == default(System.Drawing.Point))
                {
                    frmGame.eggLocations[(int)eggPos] = new System.Drawing.Point((int)eggPos, 0);
                    break;
                }
            }

            // Start coordinates per position. glhOffset is added to y so eggs shift with the
            // background on the screen sizes where the form sets it.
            switch (eggPos)
            {
                case frmGame.ObjectPos.UpLeft:
                    eggX = 1.4f;
                    eggY = 2.5f + frmGame.glhOffset;
                    break;
                case frmGame.ObjectPos.DownLeft:
                    eggX = 1.4f;
                    eggY = 3.7f + frmGame.glhOffset;
                    break;
                case frmGame.ObjectPos.UpRight:
                    eggX = 3.7f;
                    eggY = 2f + frmGame.glhOffset;
                    mirrorAxisX = true;
                    mirrorAxisY = true;
                    break;
                case frmGame.ObjectPos.DownRight:
                    eggX = 3.7f;
                    eggY = 3.3f + frmGame.glhOffset;
                    mirrorAxisX = true;
                    break;
            }
        }

        /// <summary>
        /// Called once per move tick. Example: a DownRight egg moves x 3.7, 2.7, 1.7, 0.7, and on
        /// the third call 0.7 &lt; 0.8 ends it as UpRight with status Delete. An UpLeft egg goes
        /// from 1.4 to 0.4 and ends on its first call.
        /// </summary>
        public void Advance()
        {
            switch (eggPos)
            {
                case frmGame.ObjectPos.UpLeft:
                    eggX -= 1;
                    if (eggX < 0.8f)
                    {
                        // After the slot switch, eggPos names the end position, and that is the
                        // value the form compares with catchPos.
                        frmGame.eggLocations[(int)eggPos] = default(System.Drawing.Point);
                        eggPos = frmGame.ObjectPos.DownLeft;
                        frmGame.eggLocations[(int)eggPos] = new System.Drawing.Point((int)eggPos, 0);
                        status = Egg.Status.Delete;
                    }
                    break;
                case frmGame.ObjectPos.DownLeft:
                    eggX -= 0.8f;
                    eggY -= 1;
                    if (eggY < 3.3f + frmGame.glhOffset)
                    {
                        frmGame.eggLocations[(int)eggPos] = default(System.Drawing.Point);
                        eggPos = frmGame.ObjectPos.DownRight;
                        frmGame.eggLocations[(int)eggPos] = new System.Drawing.Point((int)eggPos, 0);
                        status = Egg.Status.Delete;
                    }
                    break;
                case frmGame.ObjectPos.UpRight:
                    eggX -= 0.8f;
                    if (eggX < 1.4f)
                    {
                        frmGame.eggLocations[(int)eggPos] = default(System.Drawing.Point);
                        eggPos = frmGame.ObjectPos.UpLeft;
                        frmGame.eggLocations[(int)eggPos] = new System.Drawing.Point((int)eggPos, 0);
                        status = Egg.Status.Delete;
                    }
                    break;
                case frmGame.ObjectPos.DownRight:
                    eggX -= 1;
                    if (eggX < 0.8f)
                    {
                        frmGame.eggLocations[(int)eggPos] = default(System.Drawing.Point);
                        eggPos = frmGame.ObjectPos.UpRight;
                        frmGame.eggLocations[(int)eggPos] = new System.Drawing.Point((int)eggPos, 0);
                        status = Egg.Status.Delete;
                    }
                    break;
            }
        }

        public void Draw(Texture texture)
        {
            OpenGLES.gl.PushMatrix();
            OpenGLES.gl.Translatef(eggX, eggY, 0);
            // A scale of -1 flips that axis. UpLeft and DownLeft eggs are drawn turned half a
            // turn, DownRight eggs are flipped vertically only, and UpRight eggs are drawn
            // unchanged.
            OpenGLES.gl.Scalef(mirrorAxisX ? 1.0f : -1.0f, mirrorAxisY ? 1.0f : -1.0f, 1);

            Eggs.Draw.Rectangle(points, texture, Eggs.Draw.TexCoords);
            OpenGLES.gl.PopMatrix();
        }
    }
}
