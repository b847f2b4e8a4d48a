/*
 * Draws the current ball number with a drop shadow, cut from the "ballImage_C" texture by a
 * per-number source rectangle. Each time IsMove is set, it shifts the ball down 10 pixels for
 * about 100 ms and plays the "bd" effect cue through the parent Manager.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    class CenterBallPnl : GamePanel
    {
        #region Field
        Dictionary<int, Rectangle> dicCenterBallNums;
        Dictionary<string, Texture2D> dicImage;
        Texture2D centerBallImage;
        #endregion

        #region Propertyt
        public int Number { get; set; }
        bool isMove;
        /// <summary>
        /// Setting true plays the cue every time, even while already moving, and requires Parent to
        /// be a Manager; setting false is silent.
        /// </summary>
        public bool IsMove
        {
            get { return isMove; }
            set {
                isMove = value;
                if(isMove){
                    (this.Parent as Manager).PlayEffectCue("bd");
                }
            }
        }
        #endregion

        #region Constructor
        public CenterBallPnl(Dictionary<int, Rectangle> dicCenterBallNums, Dictionary<string, Texture2D> dicImage)
        {
            this.dicCenterBallNums = dicCenterBallNums;
            this.dicImage = dicImage;
            // -1 means no ball, and Draw shows nothing until a real number is assigned; any other
            // value must be a key of dicCenterBallNums.
            Number = -1;
        }
        #endregion

        #region OverrideMethod
        public override void LoadContent()
        {
            base.LoadContent();
            centerBallImage = dicImage["ballImage_C"];
            
            // Size and origin use one tenth of each texture dimension; Center is half of that
            // area, so Pos marks the ball's middle.
            Center = new Vector2(centerBallImage.Width / 10, centerBallImage.Height / 10) / 2;
            Size = new Point(centerBallImage.Width / 10, centerBallImage.Height / 10);
        }

        int delayTime;
        float moveDistance;
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);

            if (IsMove)
            {
                // The first moving frame sets the 10-pixel drop, and once accumulated time passes
                // 100 ms it snaps back; e.g. with 16 ms frames the total reaches 112 ms on the
                // seventh frame.
                if (delayTime == 0)
                    moveDistance = 10;
                delayTime += gameTime.ElapsedGameTime.Milliseconds;
                if (delayTime > 100)
                {
                    delayTime = 0;
                    moveDistance = 0;
                    IsMove = false;
                    
                }                
            }
        }
        public override void Draw(SpriteBatch sp)
        {
            if (IsVisible && Number != -1)
            {
                sp.Draw(centerBallImage, Pos + new Vector2(0, moveDistance), dicCenterBallNums[Number], Color.White, 0, Center, 1, 0, (Level / 1000f) + Priority + 0.051f);
                // Shadow sits 4 pixels right and down, one thousandth lower in layer depth than
                // the ball.
                sp.Draw(centerBallImage, Pos + new Vector2(0, moveDistance) + new Vector2(4, 4), dicCenterBallNums[Number], new Color(0.1f,0.1f,0.1f,0.5f), 0, Center, 1, 0, (Level / 1000f) + Priority + 0.05f);
            }
        }        
        #endregion
    }
}
