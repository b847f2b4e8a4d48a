/*
 * Spins and draws one drawn bingo ball. Nothing is drawn while Number is -1. Setting IsLocated to
 * true plays the hit sound through the parent Manager and starts counting rotation steps; after
 * more than 20 steps Update pins rotation to 0 and sets IsEndRotation. Reset puts the ball state
 * back to empty so the panel can be reused for the next ball.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    /// <summary>
    /// 추첨된 볼을 표현하는 컨트롤
    /// </summary>
    class BallPanel : GamePanel
    {
        bool isLocated;

        /// <summary>
        /// 볼 테두리 위치
        /// </summary>
        public Rectangle BottomRect, UpRect, LeftRect, RightRect;

        /// <summary>
        /// 볼이 테두리에 닿았는지를 나타냅니다.
        /// </summary>
        public bool IsTouchingBottom, IsTouchingUp, IsTouchingLeft, IsTouchingRight;        

        int timeSinceLastFrame;
        float rotation;
        int rotationCount;

        /// <summary>
        /// 추첨된 볼 숫자를 나타냅니다.
        /// </summary>
        public int Number { get; set; }
        
        /// <summary>
        /// 볼이 추첨된 순서입니다.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 볼이 렌더링됐다는 플래그 설정합니다. 볼추첨 사운드가 재생됩니다.
        /// </summary>
        public bool IsLocated
        {
            get { return isLocated; }
            set
            {
                isLocated = value;                

                // Plays on every assignment of true, even if the ball was already located; Parent
                // must be a Manager.
                if (isLocated == true)
                {
                    (Parent as Manager).PlayEffectCue("hitBall");
                }                             
            }
        }
        public bool IsEndRotation { get; set; }

        /// <summary>
        /// 컨트롤이 만기된 상태입니다. 숫자만 그릴 뿐 회전 애니메이션이 끝난 상태를 표현합니다.
        /// </summary>
        public bool IsDead { get; set; }

        Dictionary<int, Rectangle> dicBallNums;
        Dictionary<string, Texture2D> dicImage;
        Texture2D ballImage;

        public BallPanel(Dictionary<int, Rectangle> dicBallNums, Dictionary<string, Texture2D> dicImage)
        {
            this.dicBallNums = dicBallNums;
            this.dicImage = dicImage;

            Size = new Point(39, 39);
            // Half the 39-pixel size, so the ball spins about its middle and SetRect shifts Rect
            // back to the top-left corner.
            Center = new Vector2(39, 39) / 2;
            Number = -1;
        }

        public void Reset()
        {
            IsDead = false;
            Order = -1;
            IsLocated = false;
            Number = -1;
            timeSinceLastFrame = 0;
            rotation = 0;
            rotationCount = 0;            
            IsTouchingBottom = false;
            IsTouchingLeft = false;
            IsTouchingRight = false;
            IsTouchingUp = false;
            IsEndRotation = false;
        }
        
        public override void LoadContent()
        {
            ballImage = dicImage["ballImage"];
        }
        
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {            
            if (IsEnabled == true)
            {
                //5밀리초 마다 회전 각도를 0.31415927 증가
                timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
                // Steps only once more than 5 ms have built up, e.g. 6 ms; the counter then goes
                // back to 0 and any excess is dropped. Each step adds pi/10 and wraps below 2 pi.
                if (timeSinceLastFrame > 5)
                {
                    timeSinceLastFrame = 0;
                    rotation += .31415927f;
                    rotation %= MathHelper.TwoPi;                    
                    // Only steps taken after the ball is located count toward the end of the spin.
                    if (IsLocated == true)
                    {
                        rotationCount++;
                    }
                }
                
                //볼이 20번 넘게 회전한 상태라면
                if (rotationCount > 20)
                {
                    // The 21st counted step, just over two turns, ends the spin; since
                    // rotationCount stays above 20, rotation is forced back to 0 on every later
                    // Update.
                    rotation = 0;
                    IsEndRotation = true;
                }                
            }            
        }        

        public override void Draw(SpriteBatch sp)
        {            
            if (IsVisible == true && Number != -1)
            {                
                // A Number missing from dicBallNums throws here; the exception is swallowed and
                // the ball is not drawn that frame.
                try
                {                    
                    if (IsDead == false)
                    {
                        //볼을 그린 뒤 틴트를 넣은 볼 그림자를 그림
                        sp.Draw(ballImage, Pos, dicBallNums[Number], Color.White, rotation,
                            Center, Scale, SpriteEffects.None, Level / 1000.0f + Priority + 0.05f);

                        // Shadow: offset 6 pixels, 80% scale, unrotated, dark and mostly
                        // transparent, at depth +0.01, lower than the ball's +0.05.
                        sp.Draw(ballImage, Pos + new Vector2(6, 6), dicBallNums[Number], new Color(0.1f, 0.1f, 0.1f, 0.3f), 0,
                            Center, Scale * 0.8f, SpriteEffects.None, Level / 1000.0f + Priority + 0.01f);
                    }
                    else
                    {
                        // A dead ball is drawn grey and partly transparent, with the current
                        // rotation and no shadow.
                        sp.Draw(ballImage, Pos, dicBallNums[Number], new Color(0.5f, 0.5f, 0.5f, 0.8f), rotation,
                         Center, Scale, SpriteEffects.None, Level / 1000.0f + Priority + 0.05f);
                    }
                }
                catch(Exception)
                { 
                
                }
            }
        }
    }
}
