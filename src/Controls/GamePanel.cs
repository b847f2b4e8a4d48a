using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AndroidBingo.Collections;

namespace AndroidBingo.Controls
{   
    
    /// <summary>
    /// 게임 컨트롤의 기반이 되는 클래스
    /// </summary>
    class GamePanel : Control
    {        
        protected MouseEventHandler mouseClickEventDele;
        protected MouseEventHandler onCursorEventDele;
        protected MouseEventHandler offCursorEventDele;        
        bool isPressed;

        /// <summary>
        /// 마우스로 클릭했을 때 발생하는 이벤트
        /// TouchPad, Mobile 에서도 Touch Screen의 Press & Released를 통해 구현합니다.
        /// </summary>
        public event MouseEventHandler MouseClick
        {
            add { mouseClickEventDele += value; }
            remove { mouseClickEventDele -= value; }
        }
        
        /// <summary>
        /// 커서가 범위 내부에 진입했을 때 발생하는 이벤트
        /// </summary>
        public event MouseEventHandler OnCursor
        {
            add { onCursorEventDele += value; }
            remove { onCursorEventDele -= value; }
        }

        /// <summary>
        /// 마우스 커서가 범위를 벗어났을 때 발생하는 이벤트
        /// </summary>
        public event MouseEventHandler OffCursor
        {
            add { offCursorEventDele += value; }
            remove { offCursorEventDele -= value; }
        }        

        public Color DefaultColor { get; set; }        
        public Color OnCursorColor { get; set; }        
                
        public GamePanel()
        {
            // Hover recolouring is wired in here, so every panel changes BackColor between
            // DefaultColor and OnCursorColor unless those are changed.
            IsFront = true;
            OnCursor += new MouseEventHandler(Panel_OnCursor);
            OffCursor += new MouseEventHandler(Panel_OffCursor);
            DefaultColor = Color.RoyalBlue;
            OnCursorColor = Color.CornflowerBlue;
            BackColor = DefaultColor;
        }

        void Panel_OffCursor(object sender, EventArgs e)
        {
            BackColor = DefaultColor;
        }

        void Panel_OnCursor(object sender, EventArgs e)
        {
            BackColor = OnCursorColor;
        }        

        /// <summary>
        /// 컨텐츠 컴파일 시점에 텍스쳐 및 리소스를 로드합니다.
        /// 1. 자식 컨트롤에서 지정해주어야 합니다.
        /// </summary>
        public override void LoadContent()
        {
            //자식 컨트롤의 LoadContent 호출
            lock (Controls)
            {
                foreach (Control c in Controls)
                {
                    c.LoadContent();
                }
            }
        }

        /// <summary>
        /// 값의 업데이트 및 이벤트의 핸들링을 구현
        /// 1. 자식 Control의 Update 호출
        /// 2. Front 상태일 때 커서 위치와 눌림 여부에 따라 이벤트 핸들러 호출
        /// </summary>
        /// <param name="mouseRect">마우스 범위를 나타냅니다.</param>
        /// <param name="gameTime"></param>
        public override void Update(Rectangle mouseRect, GameTime gameTime)
        {
            if (IsEnabled)
            {
                lock (Controls)
                {                    
                    // Children update before this panel reads input, so a child sees the same
                    // pointer state in the same frame.
                    foreach (Control c in Controls)
                    {
                        c.Update(mouseRect, gameTime);
                    }

                    //Front 유무
                    if (IsFront)
                    {
                        //Panel의 Rect가 mouseRect 범위를 겹쳤을 경우
                        if (Rect.Intersects(mouseRect))
                        {
                            // OnCursor fires on every frame the pointer is inside, not only when
                            // it enters.
                            OnOnCursor(null);

                            // A mouse press or a screen touch counts as pressed; the click fires
                            // on the first frame after release, and only while still inside.
                            if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
                            {
                                //버튼 누른 상태 설정
                                if (isPressed == false)
                                    isPressed = true;
                            }
                            //버튼 누른 상태에서 뗐다면 -> 클릭처리
                            else if (isPressed == true)
                            {
                                //버튼 누르지 않은 상태로 설정
                                isPressed = false;

                                OnMouseClick(null);
                            }
                        }

                        // Leaving the area drops the press, so press-then-drag-out never clicks;
                        // OffCursor also fires every frame while outside.
                        if (!Rect.Intersects(mouseRect))
                        {
                            isPressed = false;
                            OnOffCursor(null);
                        }
                    }
                }
            }
        }

        void OnOffCursor(MouseEventArgs e)
        {
            if (offCursorEventDele != null) //이벤트 핸들러가 설정됐다면?
                offCursorEventDele(this, null);
        }
        
        void OnMouseClick(MouseEventArgs e)
        {
            if (mouseClickEventDele != null) //이벤트 핸들러가 설정됐다면?
                mouseClickEventDele(this, null);
        }

        void OnOnCursor(MouseEventArgs e)
        {
            if (onCursorEventDele != null) //이벤트 핸들러가 설정됐다면?
                onCursorEventDele(this, e);
        }

        /// <summary>
        /// The input-free update overload does nothing here; background panels override it.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool isItemShowing)
        {            
        }

        public override void Draw(SpriteBatch sp)
        {
            lock (Controls)
            {
                foreach (Control c in Controls)
                {
                    c.Draw(sp);
                }
            }            
        }
    }
}
