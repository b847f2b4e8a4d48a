/*
 * Builds a panel of eight game buttons, each wired to a click handler that the caller supplies
 * under the same string key. The constructor places every button at one of two fixed layouts,
 * chosen by MainActivity.IsMobile, and hands them to the inherited Controls collection.
 * LoadContent enlarges them on mobile. Each enabled Update polls the keyboard and turns fresh
 * Enter or numeric-keypad presses into the same handler calls. These go through OnPressedKey, so a
 * disabled button ignores its key as well. Other code can toggle buttons by key or fire the auto
 * handler directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AndroidBingo.Controls;

namespace AndroidBingo
{
    class ButtonPanel : GamePanel
    {
        #region Fields
        /// <summary>
        /// Buttons keyed by the same strings used in mouseClickDeleDic; OnPressedKey and
        /// SetBtnEnable look buttons up by these keys.
        /// </summary>
        Dictionary<string, MainButton> btnDic = new Dictionary<string, MainButton>();
        /// <summary>
        /// Caller-owned handlers; the constructor indexes it for all eight button keys, so each
        /// must be present or construction throws KeyNotFoundException, and the keyboard-only
        /// "extra2" action looks up its own entry here.
        /// </summary>
        Dictionary<string, MouseEventHandler> mouseClickDeleDic;
        Dictionary<string, Texture2D> dicImage;        

        Keys[] keyArr;
        /// <summary>
        /// Keys seen going down and not yet released; a key triggers its action only on the frame
        /// it first enters this list, so holding it down does not repeat the action.
        /// </summary>
        List<Keys> pressedKeyList = new List<Keys>();
        /// <summary>
        /// State from the previous enabled frame, compared in Update so key mapping is skipped on
        /// frames where nothing changed.
        /// </summary>
        KeyboardState prevKeyboardState;
        #endregion

        #region Constructor
        public ButtonPanel(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Dictionary<string, MouseEventHandler> mouseClickDeleDic)
        {
            this.dicImage= dicImage;
            this.mouseClickDeleDic = mouseClickDeleDic;

            #region AddButton
            //캐쉬아웃
            btnDic.Add("cashier&option", new MainButton(dicImage, dicFont));
            //지갑
            btnDic.Add("wallet", new MainButton(dicImage, dicFont));
            //베팅
            btnDic.Add("apuesta", new MainButton(dicImage, dicFont));
            //오토
            btnDic.Add("auto", new MainButton(dicImage, dicFont));
            btnDic.Add("autoOption", new MainButton(dicImage, dicFont));
            //스톱
            btnDic.Add("stop", new MainButton(dicImage, dicFont));
            //롤렛
            btnDic.Add("extra", new MainButton(dicImage, dicFont));
            //플레이
            btnDic.Add("jugar", new MainButton(dicImage, dicFont));
                        
            #endregion

            #region SetButtonProperty

            //캐쉬아웃&옵션
            btnDic["cashier&option"].Text = Translation.Trans("Cashier\r\n& Option");
            // Each Location takes the first vector when MainActivity.IsMobile is true and the
            // second otherwise; both are fixed pixel positions, not derived from screen size.
            btnDic["cashier&option"].Location = MainActivity.IsMobile ? new Vector2(10, 150) : new Vector2(10, 2);
            btnDic["cashier&option"].BackColor = Color.Crimson;
            btnDic["cashier&option"].MouseClick += mouseClickDeleDic["cashier&option"];

            //지갑
            btnDic["wallet"].Text = Translation.Trans("Wallet");
            btnDic["wallet"].Location = MainActivity.IsMobile ? new Vector2(110, 150) : new Vector2(725, 2);
            btnDic["wallet"].BackColor = Color.SkyBlue;
            btnDic["wallet"].MouseClick += mouseClickDeleDic["wallet"];

            //bet
            btnDic["apuesta"].Text = Translation.Trans("Betting");
            btnDic["apuesta"].Location = MainActivity.IsMobile ? new Vector2(10, 240) : new Vector2(10, 87);
            btnDic["apuesta"].BackColor = Color.Chartreuse;
            btnDic["apuesta"].MouseClick += mouseClickDeleDic["apuesta"];

            //autoOption
            btnDic["autoOption"].Text = Translation.Trans("Auto") + "\r\n" + Translation.Trans("Option");
            btnDic["autoOption"].Location = MainActivity.IsMobile ? new Vector2(110, 300) : new Vector2(225, 87); ;
            btnDic["autoOption"].BackColor = Color.Chocolate;
            btnDic["autoOption"].MouseClick += mouseClickDeleDic["autoOption"];

            //auto
            btnDic["auto"].Text = Translation.Trans("Auto");
            btnDic["auto"].Location = MainActivity.IsMobile ? new Vector2(10, 300) : new Vector2(145, 87);
            btnDic["auto"].BackColor = Color.Chocolate;
            btnDic["auto"].MouseClick += mouseClickDeleDic["auto"];

            //stop
            btnDic["stop"].Text = Translation.Trans("Stop");
            btnDic["stop"].Location = MainActivity.IsMobile ? new Vector2(110, 390) : new Vector2(375, 87); ;
            btnDic["stop"].BackColor = Color.Blue;
            btnDic["stop"].MouseClick += mouseClickDeleDic["stop"];

            //extra
            btnDic["extra"].Text = Translation.Trans("Extra");
            btnDic["extra"].Location = MainActivity.IsMobile ? new Vector2(110, 450) : new Vector2(450, 87);
            btnDic["extra"].BackColor = Color.Blue;
            btnDic["extra"].MouseClick += mouseClickDeleDic["extra"];

            //jugar
            btnDic["jugar"].Text = Translation.Trans("Play");
            btnDic["jugar"].Location = MainActivity.IsMobile ? new Vector2(10, 510) : new Vector2(525, 87);
            btnDic["jugar"].BackColor = Color.Blue;
            btnDic["jugar"].MouseClick += mouseClickDeleDic["jugar"];
            #endregion

            #region Register Control .... Add to Control List
            foreach (MainButton btn in btnDic.Values)
                Controls.Add(btn);
            #endregion
        }
        #endregion

        #region Method
        /// <summary>
        /// Fires the auto handler exactly as a NumPad4 press would, through OnPressedKey, so
        /// nothing happens while the auto button is disabled and the button itself is passed as
        /// sender.
        /// </summary>
        public void ResetAuto()
        {
            MouseEventArgs e = new MouseEventArgs();
            e.Button = "auto";
            OnPressedKey(e);
        }
        #endregion

        #region Override Method
        public override void LoadContent()
        {
            base.LoadContent();
            if (MainActivity.IsMobile)
                foreach (KeyValuePair<string, MainButton> pair in btnDic)
                {
                    // Runs after base.LoadContent and only on mobile, enlarging both image and
                    // text by a factor of 1.2.
                    pair.Value.ImageScale = new Vector2(1.2f, 1.2f);
                    pair.Value.FontScale = new Vector2(1.2f, 1.2f);
                }
        }

        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            base.Update(mouseRect, gameTime);
            // Keyboard shortcuts are handled only while the panel is enabled; while disabled, the
            // pressed-key list and previous state are left untouched.
            if (IsEnabled)
            {
                try
                {
                    #region 키보드 입력 처리
                    KeyboardState curKeyboardState = Keyboard.GetState();
                    // An unchanged state means no new key went down, so the mapping is skipped;
                    // the release sweep below still runs on every enabled frame.
                    if (curKeyboardState != prevKeyboardState)
                    {
                        keyArr = Keyboard.GetState().GetPressedKeys();
                        if (keyArr.Length > 0)
                        {
                            foreach (Keys k in keyArr)
                            {
                                // Every newly pressed key is recorded even when it maps to no
                                // action, so it must be released before it can count again.
                                if (!pressedKeyList.Contains(k))
                                {
                                    pressedKeyList.Add(k);
                                    MouseEventArgs keyArgs = new MouseEventArgs();
                                    if (k == Keys.NumPad0)
                                    {
                                        keyArgs.Button = "extra";
                                        OnPressedKey(keyArgs);
                                    }
                                    else if (k == Keys.Enter)
                                    {
                                        keyArgs.Button = "jugar";
                                        OnPressedKey(keyArgs);
                                    }
                                    else if (k == Keys.NumPad5)
                                    {
                                        keyArgs.Button = "stop";
                                        OnPressedKey(keyArgs);
                                    }
                                    else if (k == Keys.NumPad4)
                                    {
                                        keyArgs.Button = "auto";
                                        OnPressedKey(keyArgs);
                                    }
                                    else if (k == Keys.NumPad2)
                                    {
                                        // "extra2" has no button in btnDic, so OnPressedKey
                                        // handles it by a separate branch.
                                        keyArgs.Button = "extra2";
                                        OnPressedKey(keyArgs);
                                    }
                                }
                            }
                        }
                    }

                    // Saved after the press check so the next frame compares against this frame's
                    // state.
                    prevKeyboardState = curKeyboardState;
                    // Release sweep: after RemoveAt the next key shifts into slot i, so i-- keeps
                    // it from being skipped; e.g. with [A, B] and A released, A is removed, i goes
                    // to -1 then 0, and B is tested.
                    for (int i = 0; i < pressedKeyList.Count; i++)
                        if (Keyboard.GetState().IsKeyUp(pressedKeyList[i]))
                        {
                            pressedKeyList.RemoveAt(i);
                            i--;
                        }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Any exception during key handling, including one thrown inside a handler, is
                    // reported through RWConnection.SendError with a tag and swallowed, so Update
                    // keeps running on later frames.
                    RWConnection.SendError(ex.ToString() + " / btnPnl - update");
                }
            }
        }

        /// <summary>
        /// Dispatches a keyboard or ResetAuto request to the caller's handler for e.Button; the
        /// dictionary lookup throws if the key is absent, and the null check only guards a
        /// registered null entry.
        /// </summary>
        protected virtual void OnPressedKey(MouseEventArgs e)
        {
            // "extra2" skips the enabled check and passes null as sender because no button backs
            // it.
            if (e.Button == "extra2")
            {
                MouseEventHandler handler = this.mouseClickDeleDic[e.Button];
                if (handler != null)
                    handler(null, e);
            }
            else if (btnDic[e.Button].IsEnabled)
            {
                // Other keys must name a button in btnDic; a disabled button swallows the request,
                // otherwise the button is passed as sender.
                MouseEventHandler handler = this.mouseClickDeleDic[e.Button];
                if (handler != null)
                    handler(this.btnDic[e.Button], e);
            }
        }

        /// <summary>
        /// Enables or disables a button by key; an unknown key is reported through
        /// RWConnection.SendError instead of being thrown to the caller.
        /// </summary>
        public void SetBtnEnable(string btn, bool isEnabled)
        {
            try
            {
                btnDic[btn].IsEnabled = isEnabled;
            }
            catch (Exception ex)
            {
                RWConnection.SendError(ex.ToString() + " / btnPnl - setbtnEnable");
            }
        }
        #endregion
    }
}
