namespace Eggs
{
    public partial class frmGame
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is disposed here.
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose( disposing );
        }
    }
}
