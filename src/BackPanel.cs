/*
 * Runs the jackpot background: BackPanel owns a BackImagePanel holding two parallax layers. In
 * jackpot mode BackPanel forwards Update to it, and it updates each layer and asks the Manager two
 * levels up to play a thunder cue whenever a layer becomes ready. BackPanel draws only once the
 * Manager's jackpot time has reached zero, painting the bgLayer texture and then the layers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    class BackImagePanel : GamePanel
    {        
        bool[] isPlaying;
        Dictionary<string, Texture2D> dicImage;
        public int i;

        List<ParallaxingBackgroundPanel> bgLayerList = new List<ParallaxingBackgroundPanel>();
        List<SoundEffect> soundEffList = new List<SoundEffect>();

        /// <summary>
        /// speedList and msPerFrameList need at least two entries, since the layers are built from
        /// indexes 0 and 1.
        /// </summary>
        public BackImagePanel(Dictionary<string, Texture2D> dicImage, List<int> speedList, List<int> msPerFrameList, List<SoundEffect> soundEffList)        
        {
            this.dicImage = dicImage;
            this.soundEffList = soundEffList;
            
            for (int i = 0; i < 2; i++)
            {
                bgLayerList.Add(new ParallaxingBackgroundPanel(dicImage, speedList[i], msPerFrameList[i], i));                
            }

            isPlaying = new bool[bgLayerList.Count];            
            // AddRange makes this panel each layer's Parent and raises their Level, so the base
            // Draw and LoadContent reach them.
            Controls.AddRange(bgLayerList);
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool isItemShowing)
        {
            base.Update(gameTime, isItemShowing);            

            for(i = 0; i < bgLayerList.Count; i++)
            {
                bgLayerList[i].Update(gameTime, isItemShowing);                

                // Fires once per rise of ready, e.g. layer 1 plays cue "1" once and again only
                // after its ready flag has gone false; this panel's Parent must be a BackPanel
                // whose Parent is a Manager.
                if (bgLayerList[i].ready && !isPlaying[i])
                {
                    (((Parent as BackPanel).Parent as Manager)).PlayThunderCue(i.ToString());
                    isPlaying[i] = true;
                }
                else if(!bgLayerList[i].ready)
                {
                    isPlaying[i] = false;
                }
            }            
        }        

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
        }
    }

    /// <summary>
    /// 게임 배경 파트를 나타내는 컨트롤
    /// </summary>
    class BackPanel : GamePanel
    {
        BackImagePanel biPnl;
        int bgTheme;        

        Texture2D bgLayer;
        Dictionary<string, Texture2D> dicImage;

        /// <summary>
        /// 잭팟에 당첨됐는지를 나타냅니다.
        /// </summary>
        public bool IsJackpotMode { get; set; }

        List<int> speedList = new List<int>();
        List<int> msPerFrameList = new List<int>();
        List<SoundEffect> soundEffList = new List<SoundEffect>();

        bool isPlaying;

        public BackPanel(Dictionary<string, Texture2D> dicImage)
            
        {
            this.dicImage = dicImage;            
            // Index 0 sets up the first layer and index 1 the second: speeds -3 and -1, frame
            // times 30000 and 31000.
            speedList.Add(-3);
            speedList.Add(-1);
            msPerFrameList.Add(30000);
            msPerFrameList.Add(31000);            
            biPnl = new BackImagePanel(dicImage, speedList, msPerFrameList, soundEffList);            
            Controls.Add(biPnl);
        }        
      
        public override void LoadContent()
        {
            base.LoadContent();
            // The dictionary must hold "bgLayer" or this lookup throws.
            bgLayer = dicImage["bgLayer"];
        }

        public override void Update(GameTime gameTime, bool isItemShowing)
        {
            if (IsJackpotMode){
                //잭팟이 끝나면 실행되는 BackImage 패널
                if (bgTheme == 0)
                {
                    biPnl.Update(gameTime, isItemShowing);

                    if (!isPlaying)
                    {
                        isPlaying = true;
                    }
                }
                base.Update(gameTime, isItemShowing);
            }
            
        }
        

        public override void Draw(SpriteBatch sp)
        {
            // Depth is Level / 1000 + Priority + 0.02, e.g. Level 2 and Priority 0 give 0.022;
            // base Draw then draws the image panel's layers.
            if (IsJackpotMode && bgTheme == 0 && (Parent as Manager).JackPotModeTime <= 0)
            {                
                sp.Draw(bgLayer, Vector2.Zero, null, Color.White, 0, Vector2.Zero,
                    new Vector2(1.25f, 1.25f), SpriteEffects.FlipVertically, Level / 1000.0f + Priority + 0.02f);
                base.Draw(sp);
            }                        
        }
    }
}
