/*
 * Plays short win animations over a board, each with a background sound cue. Play picks the
 * textures, frame time and cue for a track number. Update advances frames and stops playback once
 * the track's time limit passes or a skip is flagged. Draw renders the current frame plus a darker
 * offset copy. Tracks 3 to 5 come from sprite sheets cut into 200 by 120 cells, and tracks above 5
 * cycle through separate textures. LoadContent must run before Play, and the panel must sit in a
 * BoardPanel whose parent is a Manager, because Play and Stop reach the sound cues through that
 * chain.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    class VideoPanel : GamePanel
    {
        /// <summary>
        /// Column and row of the current 200 by 120 cell in a sprite sheet, used for tracks 3 to 5.
        /// </summary>
        Point currFrame;
        /// <summary>
        /// Index into an array of whole textures, used for tracks above 5.
        /// </summary>
        int frame;
        /// <summary>
        /// Current track number; -1 means nothing is playing, and Play must set it to 0 through 13
        /// before Update uses it to index msPerLastFrame.
        /// </summary>
        int track = -1;
        /// <summary>
        /// Milliseconds gathered since the last frame change and since Play; they are compared with
        /// timePerFrame and msPerLastFrame respectively.
        /// </summary>
        int timeSinceLastFrame;
        int timePerFrame;
        int playingTime;
        Texture2D[] animation;
        Texture2D[][] dance = new Texture2D[4][];
        Texture2D[] coin = new Texture2D[91];
        Texture2D[] bingo, jackpot;
        public bool IsJackpot { get; set; }
        /// <summary>
        /// Playing time limit in milliseconds for each track: 1000 for tracks 0 to 2, 1200 for 3
        /// and 4, 20000 for 5 to 12, and 64000 for the coin track 13.
        /// </summary>
        int[] msPerLastFrame = {1000, 1000, 1000, 1200, 1200, 
                                   20000, 20000, 20000, 20000, 20000, 20000, 20000, 20000, 
                                   64000 };
        int[] msPerLastFrame2 = { 500, 500, 500, 500, 500,
                                   500, 500, 500, 500, 500, 500, 500, 500,
                                   500 };
        public bool IsPlaying { get; set; }
        /// <summary>
        /// Stop sets this to true each time playback ends; nothing in this class clears it.
        /// </summary>
        public bool IsNext { get; set; }
        public bool IsSkip { get; set; }
        Dictionary<string, Texture2D[]> dicVideo;
        public VideoPanel(Dictionary<string, Texture2D[]> dicVideo)
        {
            this.dicVideo = dicVideo;
        }
        public override void LoadContent()
        {
            // The Dictionary indexer throws KeyNotFoundException if any of dance0 to dance3, coin,
            // bingo or jackpot is missing. The 91-slot coin array created with the field is
            // replaced by the looked-up one.
            for (int i = 0; i < dance.Length; i++)
                dance[i] = dicVideo["dance" + i];
            coin = dicVideo["coin"];
            bingo = dicVideo["bingo"];
            jackpot = dicVideo["jackpot"];
        }
        /// <summary>
        /// Play does not reset the frame counters, so it relies on their zero start values or on an
        /// earlier Stop. Tracks 0 to 2 only start the sLine cue and leave animation as it is. The
        /// frame time is 30 ms unless a branch raises it to 100.
        /// </summary>
        public void Play(int track)
        {
            this.track = track;
            timePerFrame = 30;
            if (track < 3)
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("sLine");
            else if (track == 3)
            {
                timePerFrame = 100;
                animation = dicVideo["doubleLine"];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("slot2");
            }
            else if (track == 4)
            {
                timePerFrame = 100;
                animation = dicVideo["smallRect"];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("smallRect");
            }
            else if (track == 5)
            {
                timePerFrame = 100;
                animation = dicVideo["eme"];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("shape4");
            }
            else if (track == 6 || track == 7)
            {
                animation = dance[0];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("shape2");
            }
            else if (track == 8 || track == 9)
            {
                animation = dance[1];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("shape1");
            }
            else if (track == 10 || track == 11)
            {
                animation = dance[2];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("shape3");
            }
            else if (track == 12)
            {
                animation = dance[3];
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("shape5");
            }
            else if (track == 13)
            {
                animation = coin;
                ((Parent as BoardPanel).Parent as Manager).PlayBGCue("bingo");
            }
            
            IsPlaying = true;
        }
        /// <summary>
        /// Returns every playback field to its start state so the next Play begins at the first
        /// frame. IsSkip is left unchanged, so while it stays true the next playback stops on its
        /// first Update.
        /// </summary>
        public void Stop()
        {
            ((Parent as BoardPanel).Parent as Manager).StopBGCue();
            currFrame = new Point(0, 0);
            timeSinceLastFrame = 0;
            playingTime = 0;
            frame = 0;
            IsPlaying = false;
            animation = null;
            track = -1;
            IsNext = true;
        }
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsPlaying)
            {
                // ElapsedGameTime.Milliseconds is only the millisecond component of the TimeSpan,
                // so a gap of a second or more adds just the remainder.
                playingTime += gameTime.ElapsedGameTime.Milliseconds;
                timeSinceLastFrame += gameTime.ElapsedGameTime.Milliseconds;
                // The timer resets only when a frame actually advances. With no animation it keeps
                // growing, but the time limit below still ends playback.
                if (timeSinceLastFrame > timePerFrame)
                {
                    if (animation != null)
                    {
                        timeSinceLastFrame = 0;
                        // Tracks above 5 are arrays of whole textures, and the index wraps to 0
                        // after the last one.
                        if (track > 5)
                        {
                            if (frame < animation.Length - 1)
                                frame++;
                            else
                                frame = 0;
                        }
                        else
                        {
                            // Walks the sheet row by row. A 1000 by 480 sheet has 5 columns and 4
                            // rows, so X runs 0 to 4, then Y steps, and after cell (4,3) the
                            // position returns to (0,0).
                            currFrame.X++;
                            if (currFrame.X > animation[0].Width / 200 - 1)
                            {
                                currFrame.X = 0;
                                currFrame.Y++;
                                if (currFrame.Y > animation[0].Height / 120 - 1)
                                    currFrame.Y = 0;
                            }
                        }
                    }
                }
                // A true IsSkip or MainActivity.SkipEvent ends playback at once. Otherwise
                // playback ends when playingTime passes the track's limit; for example, 1250 ms on
                // track 3 exceeds 1200.
                if (playingTime > msPerLastFrame[track] || IsSkip || MainActivity.SkipEvent)
                    Stop();
            }
            
        }
        /// <summary>
        /// Each case draws the frame twice: once in white, and once 10 pixels right and down in a
        /// half-transparent dark tint at a layer depth 0.001 lower, which gives a shadow copy.
        /// </summary>
        public override void Draw(SpriteBatch sp)
        {
            if(animation!=null)
            {
                if (track == 3 || track == 4)
                {
                // The source rectangle selects one 200 by 120 cell; currFrame (2,1) gives the cell
                // at x 400, y 120. Only the first texture of the sheet array is drawn, at 1.45
                // scale and 25 pixels below the parent's position.
                sp.Draw(animation[0], ((Control)Parent).Pos - new Vector2(0, 0) + new Vector2(0, 25), new Rectangle(currFrame.X * 200, currFrame.Y * 120, 200, 120), Color.White, 0,
                    Vector2.Zero, 1.45f, SpriteEffects.None, Level / 1000f + Priority+.079f);
                sp.Draw(animation[0], ((Control)Parent).Pos - new Vector2(0, 0) + new Vector2(0, 25)+new Vector2(10,10), new Rectangle(currFrame.X * 200, currFrame.Y * 120, 200, 120), 
                    new Color(.1f,.1f,.1f,.5f), 0, Vector2.Zero, 1.45f, SpriteEffects.None, Level / 1000f + Priority+.078f);
                
                }
            else if (track == 5)
            {
                // Track 5 is drawn at double scale, shifted 55 pixels left and 5 up from the
                // parent.
                sp.Draw(animation[0], ((Control)Parent).Pos - new Vector2(55, 5), new Rectangle(currFrame.X * 200, currFrame.Y * 120, 200, 120), Color.White, 0,
                   Vector2.Zero, 2f, SpriteEffects.None, Level / 1000f + Priority + .079f);
                sp.Draw(animation[0], ((Control)Parent).Pos - new Vector2(55, 5)+new Vector2(10,10), new Rectangle(currFrame.X * 200, currFrame.Y * 120, 200, 120),
                    new Color(.1f, .1f, .1f, .5f), 0, Vector2.Zero, 2f, SpriteEffects.None, Level / 1000f + Priority + .078f);
                
                }
                else if (track > 5 && track < 13)
                {
                    // The whole texture is drawn with no source rectangle, at 1.2 scale, 25 pixels
                    // right of and 5 above the parent.
                    sp.Draw(animation[frame], ((Control)Parent).Pos - new Vector2(0, 5)+new Vector2(25,0), null, Color.White, 0,
                        Vector2.Zero, 1.2f, SpriteEffects.None, Level / 1000f + Priority + .079f);
                    sp.Draw(animation[frame], ((Control)Parent).Pos - new Vector2(0, 5) + new Vector2(25, 0) + new Vector2(10, 10), null, 
                        new Color(.1f, .1f, .1f, .5f), 0, Vector2.Zero, 1.2f, 
                        SpriteEffects.None, Level / 1000f + Priority + .078f);
                }
                else if (track == 13)
                {
                    // The coin sits 10 pixels left of and 75 above the parent. The banner below is
                    // placed at the fixed screen point (0,200), independent of the parent, at
                    // double scale with layer depths .099 and .098.
                    sp.Draw(animation[frame], ((Control)Parent).Pos - new Vector2(0, 0) + new Vector2(-10, -75), null, Color.White, 0,
                        Vector2.Zero, 1.2f, SpriteEffects.None, Level / 1000f + Priority + .078f);
                    sp.Draw(animation[frame], ((Control)Parent).Pos - new Vector2(0, 0) + new Vector2(-10, -75) + new Vector2(10, 10), null,
                        new Color(.1f, .1f, .1f, .5f), 0, Vector2.Zero, 1.2f, SpriteEffects.None, Level / 1000f + Priority + .077f);
                    // IsJackpot picks the jackpot banner instead of the bingo one; only the first
                    // texture of each array is drawn.
                    if (IsJackpot)
                    {
                        sp.Draw(jackpot[0], new Vector2(0, 200), null, Color.White, 0,
                        Vector2.Zero, 2, SpriteEffects.None, Level / 1000f + Priority + .099f);
                        sp.Draw(jackpot[0], new Vector2(0, 200) + new Vector2(10, 10), null,
                            new Color(.1f, .1f, .1f, .5f), 0, Vector2.Zero, 2, SpriteEffects.None, Level / 1000f + Priority + .098f);
                        
                    }
                    else
                    {
                        sp.Draw(bingo[0], new Vector2(0, 200), null, Color.White, 0,
                            Vector2.Zero, 2, SpriteEffects.None, Level / 1000f + Priority + .099f);
                        sp.Draw(bingo[0], new Vector2(0, 200) + new Vector2(10, 10), null,
                            new Color(.1f, .1f, .1f, .5f), 0, Vector2.Zero, 2, SpriteEffects.None, Level / 1000f + Priority + .098f);
                    }
                }
            }
        }
    }
}
