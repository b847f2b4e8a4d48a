using System.Collections.Generic;
using AndroidBingo.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Collections;

namespace AndroidBingo.UI
{
  /// <summary>
  /// Pop-up message that hides itself after DueTime milliseconds, 3000 by default, or when OK is
  /// clicked.
  /// </summary>
  class MessageWindow : Window
  {
    /// <summary>
    /// 메세지 창 보여지는 시간
    /// </summary>
    public int DueTime { get; set; }

    /// <summary>
    /// 메세지 창에 보여지는 메세지
    /// </summary>
    public string Msg
    {
      get
      {
        return this.msg;
      }
      set
      {
        this.msg = value;
        // The controls are null while the base constructor runs, so the layout is only updated
        // once they exist.
        if (this.lblMsg != null && this.btnOk != null)
        {
          this.lblMsg.Text = msg;
          this.lblMsg.Size = new Point((int)this.lblMsg.Font.MeasureString(this.lblMsg.Text).X, (int)this.lblMsg.Font.MeasureString(this.lblMsg.Text).Y);
          // The window grows past 300 x 100 only by how much the text exceeds 290 x 50. For
          // example, a 350 x 40 label gives a 360 x 100 window.
          this.Size = new Point(300 + (lblMsg.Size.X > 290 ? lblMsg.Size.X - 290 : 0), 100 + (lblMsg.Size.Y > 50 ? lblMsg.Size.Y - 50 : 0));
          // A widened window centers OK; otherwise OK sits at x=10. Its y is 60 at the base
          // height, or 50 plus the extra height.
          this.btnOk.Location = new Vector2(Size.X > 300 ? Size.X / 2 - btnOk.Center.X : 10, 50 + (Size.Y > 100 ? Size.Y - 100 : 10));
        }
      }
    }
    private string msg;

    /// <summary>
    /// 메시지 레이블
    /// </summary>
    private readonly Label lblMsg;
    /// <summary>
    /// 확인 버튼
    /// </summary>
    private readonly MainButton btnOk;
    /// <summary>
    /// 이미지를 저장한 딕셔너리
    /// </summary>
    private Dictionary<string, Texture2D> dicImage;
    /// <summary>
    /// 폰트를 저장한 딕셔너리
    /// </summary>
    private Dictionary<string, SpriteFont> dicFont;
    /// <summary>
    /// 시간
    /// </summary>
    private int time = 0;

    /// <summary>
    /// MessageWindow 생성자
    /// </summary>
    /// <param name="dicImage">이미지를 저장한 딕셔너리</param>
    /// <param name="dicFont">폰트를 저장한 딕셔너리</param>
    /// <param name="htEffect">음향효과를 저장한 Hashtable</param>
    public MessageWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect)
      : base(dicImage, dicFont, htEffect)
    {
      this.dicImage = dicImage;
      this.dicFont = dicFont;
      HasComboBox = false;
      lblMsg = new Label(dicFont);
      lblMsg.Location = new Vector2(5, 5);

      btnOk = new MainButton(dicImage, dicFont);
      btnOk.Location = new Vector2(100, 50);
      btnOk.Text = "OK";
      btnOk.MouseClick += this.BtnOk_MouseClick;

      this.Controls.Add(lblMsg);
      this.Controls.Add(btnOk);

      DueTime = 3000;
    }

    /// <summary>
    /// 확인 버튼을 클릭시 메세지 창을 닫는다
    /// </summary>
    private void BtnOk_MouseClick(object sender, MouseEventArgs e)
    {
      IsEnabled = false;
      IsVisible = false;
    }

    /// <summary>
    /// 창을 초기화 한다
    /// </summary>
    public override void LoadContent()
    {
      base.LoadContent();

      lblMsg.Font = dicFont["arial11"];
      // The label size is measured here because the font is only assigned in LoadContent.
      lblMsg.Size = new Point((int)lblMsg.Font.MeasureString(lblMsg.Text).X, (int)lblMsg.Font.MeasureString(lblMsg.Text).Y);
      btnOk.ImageScale = new Vector2(0.8f);
    }

    /// <summary>
    /// Control 을 업데이트한다
    /// </summary>
    /// <param name="mouseRect">마우스 위치</param>
    /// <param name="gameTime">GameTime 정보</param>
    public override void Update(Rectangle mouseRect, GameTime gameTime)
    {
      base.Update(mouseRect, gameTime);
      if (this.IsEnabled)
      {
        // Time only counts up while the window is enabled. Each new message restarts it.
        time += gameTime.ElapsedGameTime.Milliseconds;
        if (time > DueTime)
        {
          // When time runs out, DueTime goes back to 3000, so a custom duration applies to one
          // message only.
          time = 0;
          DueTime = 3000;
          this.IsEnabled = false;
          this.IsActive = false;
          // The backing field is cleared directly, which leaves the label text untouched.
          this.msg = "";
        }
      }
    }

    /// <summary>
    /// 메세지 창의 메세지를 설정
    /// </summary>
    /// <param name="msg">보여줄 메세지</param>
    /// <param name="dueTime">메세지 지속 시간</param>
    public void NoticeMsg(string msg, int dueTime, bool isHideBtnOK = false)
    {
      this.IsEnabled = true;
      this.time = 0;
      // Msg is set before DueTime, and DueTime is assigned after Msg so the window layout is
      // already updated when the timer starts.
      this.Msg = msg;
      this.DueTime = dueTime;
      this.PlayEffect("md");
      this.btnOk.IsHide = isHideBtnOK;
    }
  }
}
