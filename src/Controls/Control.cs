using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Collections;

namespace AndroidBingo.Controls
{
    /// <summary>
    /// 컨트롤의 기반 클래스가 됩니다.
    /// 그리드컨트롤과 게임패널에서 상속받습니다.
    /// 
    /// 매니져->윈도우->[콤보박스,스크롤바,그리드컨트롤->아이템,...]
    /// 
    /// 위에서 내려가면서 컨트롤을 드로우하고 업데이트를 시행합니다.                                      
    /// </summary>
    abstract class Control : IControl
    {
        bool isActive;
        int level;
        float priority;        
        bool isFront;
        bool isFocus;        
        Vector2 imageScale;
        Vector2 pos;
        Vector2 center;
        Vector2 location;
        Point size;
        bool isEnabled;
        bool isVisible;
        bool isSetFront;

        public Vector2 zoom = new Vector2(1,1);

        /// <summary>
        /// 컨트롤이 생성될 때 생성자에서 인스턴스 초기화와 기본 프로퍼티 설정을 합니다.
        /// </summary>
        public Control()
        {
            // Every control owns a child list; the handlers below run on each add, so a child
            // receives its parent, position and level as soon as it joins.
            Controls = new GameList<Control>();            

            //아이템이 추가될 때 소속 리스트의 객체의 프로퍼티를 설정합니다.
            Controls.Changed += new EventHandler<StateEventArgs>(SetIniPos);
            // Order matters: SetIniPos runs before SetParent, so the parent's own Pos is
            // recomputed first and the new children are then offset by the parent's value.
            Controls.Changed += new EventHandler<StateEventArgs>(SetParent);
            Controls.Changed += new EventHandler<StateEventArgs>(SetLevel);

            //범위 추가시
            Controls.ChangedRange += new EventHandler<StateEventArgs>(SetIniPos);
            // A range add re-parents every child in the list, not only the new ones, because the
            // event carries no index range.
            Controls.ChangedRange += new EventHandler<StateEventArgs>(SetParentRange);
            Controls.ChangedRange += new EventHandler<StateEventArgs>(SetLevel);            

            // IsVisible and IsEnabled are set before ImageScale, because the ImageScale setter calls
            // SetPos, which reads ImageScale and Center; Center is assigned first so that call has a
            // defined origin.
            IsVisible = true;
            IsEnabled = true;
            Center = Vector2.Zero;
            Scale = 1.0f;
            ImageScale = new Vector2(1, 1f);
            BackColor = Color.White;

            // IsFront also spreads to children, but the list is still empty here, so only this
            // control changes.
            IsFront = true;
        }

        /// <summary>
        /// 컨트롤이 활성화 되었는지를 나타냅니다.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }

            set
            {
                // Priority is raised only on a real change of state, so setting the same value
                // twice never moves it by more than 0.001 in total.
                if (isActive != value) 
                {
                    isActive = value;                                        

                    //컨트롤이 활성화될 때 우선순위가 조금 높아지고 비활성화되면 다시 내려갑니다.
                    if (isActive) Priority += 0.001f;                    
                    else Priority -= 0.001f;
                }                
            }
        }        

        /// <summary>
        /// 해당 컨트롤을 제외한 소속리스트 내부의 컨트롤이 활성화된 상태인지를 찾습니다.
        /// </summary>
        /// <param name="sender">새롭게 활성화된 컨트롤</param>
        public bool HasActiveControl(Control sender)
        {
            int count;
            // The count runs under the list lock because Update and Draw walk the same list.
            lock (Controls) { count = Controls.Count(c => c != sender && c.IsActive); }
            return count > 0;
        }

        /// <summary>
        /// 컨트롤이 위치한 계층을 나타냅니다. 계층이 높을 수록 나중에 그려지므로 앞에 그려질 수 있습니다.
        /// Level을 지정하면 소속리스트에 속한 모든 리스트가 Level보다 1 증가하며, 소속리스트에 추가하는 컨트롤도 동일합니다.
        /// </summary>
        public int Level
        {
            get { return level; }
            
            //모든 부모 컨트롤과 자신의 소속 컨트롤도 업데이트합니다.
            set
            {
                // Level only ever rises here; assigning a lower value leaves level unchanged but
                // still pushes children that are at or below it.
                if (level < value) level = value;

                lock (Controls)
                {
                    //소속 Control의 Level이 부모보다 1 높게 설정합니다.
                    foreach (var c in Controls)
                    {
                        // Children are raised to exactly parent + 1 and recurse through their own
                        // setter, so a tree of depth n ends with levels parent..parent+n.
                        if (c.level <= level) c.Level = level + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 컨트롤에 소속된 콘트롤 리스트에 새로운 콘트롤이 추가되면 부모 컨트롤보다 Level을 1씩 증가시킵니다.
        /// </summary>
        void SetLevel(object sender, StateEventArgs e)
        {
            //소속 Control의 Level이 부모보다 1 높게 설정합니다.
            lock (Controls)
            {
                foreach (var c in Controls)
                {
                    // The same rule as the Level setter, run again after each add so new children
                    // draw after their parent.
                    if (c.Level <= level) c.Level = level + 1;
                }
            }
        }

        /// <summary>
        /// 같은 위치에서 겹쳐질 때의 우선순위 값을 나타냅니다.
        /// Priority 값을 지정하면 소속리스트에 속한 모든 리스트가 같은 값으로 설정됩니다. 
        /// </summary>
        public float Priority
        {
            get { return priority; }
            set
            {
                // Children copy the value; Window and ContextMenu children keep their own Priority
                // so they can stay above the surrounding controls.
                priority = value;

                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        //Window가 아닌 경우
                        if (!(c is Window) && !(c is ContextMenu))
                        {
                            c.Priority = priority;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 컨트롤이 같은 위치에서 겹쳐질 때의 우선순위를 결정할지를 나타냅니다.
        /// IsFront을 지정하면 소속리스트에 속한 모든 리스트가 같은 값으로 설정됩니다. 
        /// </summary>
        public bool IsFront
        {
            get { return isFront; }
            set
            {
                isFront = value;

                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        c.IsFront = isFront;
                    }
                }
            }
        }

        /// <summary>
        /// 포커싱된 상태를 나타냅니다.
        /// IsFocus을 지정하면 소속리스트에 속한 모든 리스트와 형제리스트가 같은 값으로 설정됩니다. 
        /// </summary>
        public bool IsFocus
        {
            get { return isFocus; }
            set
            {
                // Gaining focus clears focus on every sibling, so at most one child of a parent is
                // focused after this setter runs.
                isFocus = value;                

                if (isFocus)
                {
                    //텍스트 박스가 포커싱 됐는지를 나타냅니다 ( 백그라운드 색상 변경으로 표시 )
                    if (this is TextBox)                    
                        BackColor = Color.LightYellow;                    

                    if (Parent != null)
                    {
                        //포커싱된 컨트롤과 형제 Control은 자신을 제외하고 포커스가 설정이 해제됩니다.
                        lock (Controls)
                        {
                            // The lock is taken on this control's own list while the loop walks
                            // the parent's list.
                            foreach (var c in (Parent as Control).Controls)
                            {
                                if (c != this) c.IsFocus = false;
                            }
                        }
                    }
                }
                else
                {
                    //텍스트 박스가 포커싱 됐는지를 나타냅니다 ( 백그라운드 색상 변경으로 표시 )
                    if (this is TextBox)
                        BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// 컨트롤의 이름
        /// </summary>        
        public string Name { get; set; }

        /// <summary>
        /// 컨트롤의 부모 컨트롤을 나타냅니다. 부모로 지정된 컨트롤에 매개변수로 지정한 컨트롤이 추가됩니다. 
        /// </summary>
        public IControl Parent { get; set; }

        /// <summary>
        /// 컨트롤이 소유한 모든 컨트롤 리스트를 나타냅니다.
        /// </summary>
        public GameList<Control> Controls { get; set; }        

        /// <summary>
        /// 텍스쳐 이미지의 스케일을 나타냅니다.
        /// </summary>
        public Vector2 ImageScale
        {
            get { return imageScale; }
            set
            {
                // A new scale moves the anchor (Center * ImageScale), so the position and rectangle
                // are recomputed at once.
                imageScale = value;

                //자신 및 자식 컨트롤의 Pos, Rect 초기화하고 SetPos 호출                
                SetPos();
            }
        }

        public Vector2 Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;

                // Zoom spreads to the whole subtree, and Size multiplies by it, so one
                // assignment rescales every descendant.
                foreach (var c in Controls)
                {
                    c.Zoom = zoom;
                }
            }
        }

        /// <summary>
        /// 텍스트의 크기를 나타냅니다.
        /// </summary>
        public float Scale { get; set; }

        /// <summary>
        /// 컨트롤의 위치가 설정됐는지를 나타냅니다.
        /// </summary>
        public bool IsSetPos { get; set; }

        /// <summary>
        /// 컨트롤의 위치를 나타냅니다. 내부적으로 Location 벡터를 기준으로 Center 벡터의 값을 계산해 값을 설정합니다.
        /// </summary>
        public Vector2 Pos
        {
            get { return pos; }
            set
            {
                //이후에 지정될 위치와의 차이를 유지                             
                Vector2 offset = (IsSetPos) ? value - pos : value;                

                pos = value;                

                //소속리스트에 값이 1이상일 때, 리스트 내부의 Control들의 Pos값을 설정                
                lock (Controls)
                {
                    if (Controls.Count() > 0)
                    {
                        //IsSetPos이 true일 경우에만 모든 리스트의 Pos를 재설정
                        //false라면 새로 추가된 컨트롤의 Pos만 재설정
                        if (IsSetPos)
                        {                                                        
                            foreach (var c in Controls)
                            {
                                // Children move by the same offset and keep their layout relative
                                // to the parent.
                                c.Pos += offset;
                                c.SetRect();
                            }                            
                        }
                        else
                        {
                            // On first placement only the children just added are offset,
                            // because SetIniPos clears IsSetPos on each add; they are the ones
                            // not yet given this parent (appended, inserted or added as a range).
                            foreach (var c in Controls.Where(c => c.Parent != this))
                            {
                                c.Pos += value;
                                c.SetRect();
                            }
                        }
                    }
                }

                //자신의 Pos 값을 설정
                SetRect();
                
                // Later assignments are treated as moves, not first placements, until SetIniPos
                // clears this flag again.
                IsSetPos = true; //Pos 값이 설정됐다는 상태값을 지정
            }
        }

        /// <summary>
        /// 컨트롤의 중심값을 나타냅니다. 
        /// 이후 Pos의 값 설정시 Location을 기준으로 Pos의 기준을 중심점과 위치값으로 계산하기 위해 사용합니다.             
        /// 
        /// Pos의 값을 지정하기 때문에 Center의 값을 SetPos()보다 먼저 지정해야 원하는 값으로 Pos를 설정할 수 있습니다.
        /// </summary>
        public Vector2 Center
        {
            get { return center; }
            set
            {
                center = value;

                SetPos();
            }
        }

        /// <summary>
        /// 컨트롤의 상대 위치 값을 나타냅니다. 
        /// 
        /// Pos의 값을 지정하기 때문에 Location의 값을 SetPos()보다 먼저 지정해야 원하는 값으로 Pos를 설정할 수 있습니다.
        /// </summary>        
        public Vector2 Location
        {
            get { return location; }
            set
            {
                location = value;

                SetPos();
            }
        }

        /// <summary>
        /// 컨트롤의 Location, 부모 컨트롤의 Location, Center를 기준으로 컨트롤의 Pos 값을 설정합니다.
        /// </summary>
        public void SetPos()
        {
            //ChoiceBtn 같은 객체의 경우 부모의 위치와  자신의 위치를 모두 고려한 상대위치를 지정해야 합니다.
            if (Parent != null)
            {                
                //모든 부모 컨트롤의 Location값 가져오기
                Vector2 parentVec = Vector2.Zero;
                // Locations of all ancestors are summed, so Location is relative to the parent.
                // Example: parent (100,0), child (10,20) gives Pos (110,20) before Center.
                for (IControl c = Parent; c != null; c = c.Parent)
                {                    
                    parentVec += c.Location;
                }                                               
                
                // Pos is the pivot point: Center scaled by ImageScale shifts it from the top-left
                // corner.
                Pos = Location + parentVec + Center * ImageScale;
            }
            else
            {
                Pos = Location + Center * ImageScale;
            }

            //Width와 Height 기준으로 Rect의 재설정
            SetRect();
        }

        /// <summary>
        /// 컨트롤이 가지고 있는 범위 값을 재설정합니다.
        /// 컨트롤의 .Pos을 설정하게 되면 내부적으로 .SetRect()을 호출합니다.
        /// </summary>
        void SetRect()
        {
            // With a Center, Rect starts at Pos minus the scaled Center, so the rectangle stays at
            // the top-left while Pos sits at the pivot. Example: Pos (50,50), Center (20,20),
            // scale 1 gives Rect.X = 30.
            if (Center != Vector2.Zero)
            {
                Rect = new Rectangle((int)(Pos.X - Center.X * ImageScale.X), (int)(Pos.Y - Center.Y * ImageScale.Y),
                 Size.X, Size.Y);
            }
            else
            {
                // Fractions are truncated by the int cast.
                Rect = new Rectangle((int)Pos.X, (int)Pos.Y, Size.X, Size.Y);
            }
        }

        /// <summary>
        /// 리스트에 새로운 객체가 추가되면 Pos 값을 재설정합니다.
        /// </summary>
        void SetIniPos(object sender, StateEventArgs e)
        {
            // Clearing the flag makes the next Pos assignment a first placement, which passes the
            // parent's full Pos to the newly added last child.
            IsSetPos = false;

            SetPos();
        }

        /// <summary>
        /// 리스트에 객체가 추가되면 객체의 Parent를 자신으로 변경합니다.
        /// </summary>        
        void SetParent(object sender, StateEventArgs e)
        {                                    
            //매개변수가 없을 경우
            if (e == null)
            {                
                (sender as GameList<Control>).Last().Parent = this;
            }
            else
            {              
                (sender as GameList<Control>)[Convert.ToInt32(e.State)].Parent = this;
            }            
        }
        
        void SetParentRange(object sender, StateEventArgs e)
        {
            foreach (var c in (sender as GameList<Control>))
            {
                c.Parent = this;
            }
        }

        /// <summary>
        /// 컨트롤이 가지고 잇는 범위 값을 나타냅니다.
        /// .Pos의 값을 지정하게 되면 그에 맞춰 Rect의 값이 지정되므로 Pos를 먼저 설정해야 합니다. 
        /// </summary>        
        public Rectangle Rect { get; set; }

        /// <summary>
        /// 컨트롤의 Width와 Height를 나타냅니다.        
        /// </summary>        
        public Point Size
        {
            // Reads return the scaled size; OriginSize returns the raw stored value.
            get { return new Point((int)(size.X * ImageScale.X * Zoom.X), (int)(size.Y * ImageScale.Y * Zoom.Y)); } //Scale 값에 따른 Size 보정
            set
            {                
                size = value;

                lock (Controls)
                {
                    foreach (var c in Controls)
                    {
                        // A scroll bar child is kept 20 wide, and its height is the parent height
                        // minus two thumb heights and 8.
                        if (c is ScrollBar)
                            (c as ScrollBar).Size = 
                                new Point(20, Size.Y - (int)((c as ScrollBar).ThumbSize.Y) * 2 - 8);
                    }
                }

                SetRect();
            }
        }

        /// <summary>
        /// 컨트롤의 텍스쳐의 Width와 Height를 그대로 사용합니다.        
        /// </summary>        
        public Point OriginSize
        {
            get { return size; }
            private set { }
        }

        /// <summary>
        /// 컨트롤에 표시될 텍스트 값을 나타냅니다.
        /// </summary>        
        public string Text { get; set; }

        /// <summary>
        /// 컨트롤에 표시될 텍스쳐를 나타냅니다.
        /// </summary>
        public Texture2D Image { get; set; }

        /// <summary>
        /// 컨트롤의 배경 색상을 나타냅니다.
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// 컨트롤이 업데이드 및 드로우의 활성화 여부를 나타냅니다.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {                
                isEnabled = value;

                //비활성화가 되면 보여지지 않음으로 표시를 바꾸어주고 컨트롤의 동작을 막습니다.
                IsVisible = value;
                IsFocus = value;

                if (isEnabled == false)                
                    IsActive = false;

                // Window, ComboBox and ContextMenu manage their own children. CheckButton and
                // ContextMenu children keep their own state.
                if ((this is Window) == false && (this is ComboBox) == false && (this is ContextMenu) == false)
                {
                    lock (Controls)
                    {
                        foreach (var c in Controls) //버튼이나 ContextMenu가 아니라면 Enabled를 설정한 컨트롤의 모든 소속 객체 설정
                        {
                            if ((c is CheckButton) == false && (c is ContextMenu) == false)
                            {
                                c.IsEnabled = isEnabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 컨트롤이 드로우될지를 나타냅니다.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;

                //체크버튼, ContextMenu 경우를 제외하고 소속 객체까지 설정
                if ((this is Window) == false && (this is ComboBox) == false && (this is ContextMenu) == false)
                {
                    lock (Controls)
                    {
                        foreach (var c in Controls) //버튼이나 ContextMenu가 아니라면 Enabled를 설정한 컨트롤의 모든 소속 객체 설정
                        {
                            if ((c is CheckButton) == false && (c is ContextMenu) == false)
                            {
                                c.IsVisible = isVisible;
                            }
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// 상속된 클래스에서 구현되어야 하는 LoadContent 메소드
        /// 컨텐츠 컴파일시 Image 프로퍼티의 텍스쳐를 지정합니다. 
        /// </summary>
        public abstract void LoadContent();

        public bool IsLoadedContent { get; set; }
        
        public abstract void Update(Rectangle mouseRect, GameTime gameTime);        

        public abstract void Draw(SpriteBatch sp);

        /// <summary>
        /// 겹치는 범위가 있는 컨트롤들의 최상위 컨트롤을 설정하고 나머지 컨트롤은 Front를 해제합니다.
        /// </summary>
        /// <param name="mouseRect"></param>
        public void SetFrontControl(Rectangle mouseRect)
        {            
            lock (Controls)
            {                
                //Window 컨트롤에 빈 공간이 아닌 Window 자식 컨트롤이나 빈 공간이 포함되었는지 확인
                if (Controls.Where(c => (c is Window) || (c is ContextMenu) ? (c.IsEnabled ? c.Rect.Intersects(mouseRect) : false) : false).Count() > 0)
                {
                    var intersectList = new List<Control>();

                    //겹치는 Rect값을 가진 모든 컨트롤을 리스트에 추가                    
                    foreach (var s in Controls)
                    {
                        if (s.Rect.Intersects(mouseRect))
                            intersectList.Add(s);

                        // Only one level of grandchildren is checked; grandchildren outside the
                        // pointer are returned to front.
                        foreach (var c in s.Controls)
                        {
                            if (c.Rect.Intersects(mouseRect)) intersectList.Add(c);
                            else c.IsFront = true;
                        }
                    }

                    // Disabled controls never compete; the highest Priority comes first.
                    var findList = intersectList.Where(c=>c.IsEnabled).OrderByDescending(c => c.Priority).ToList();                    
                    if (findList.Count > 1)
                    {                        
                        isSetFront = true;
                        foreach (var c in findList)
                        {
                            c.IsFront = false;
                        }

                        //Window 또는 ContextMenu 컨트롤이 가장 상위에 지정                        
                        Control topControl = null;
                        foreach (var c in findList)
                        {
                            if (c is Window || c is ContextMenu)
                            {
                                // The first Window or ContextMenu in priority order wins, and the
                                // others lose front.
                                topControl = c;
                                break;
                            }
                        }

                        if (topControl != null)
                        {
                            topControl.IsFront = true;
                        }
                        else
                        {
                            // With no window in the overlap, every overlapping control is put back
                            // to front.
                            foreach (var s in findList)
                            {
                                s.IsFront = true;
                            }
                        }
                    }
                }
                else if (isSetFront == true)
                {
                    isSetFront = false;
                    foreach (var s in Controls)
                    {
                        s.IsFront = true;
                    }
                }
            }
        }
        
    }
}
