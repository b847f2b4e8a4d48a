using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AndroidBingo.Controls;
using AndroidBingo.UI;
using System.Net.Sockets;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo
{
  /// <summary>
  /// Login screen window: collects ID and password, sends the login and guest requests over
  /// RWConnection, and sends the client version line once on its first enabled update.
  /// </summary>
  class LoginWindow : Window
  {
    /// <summary>
    /// 인증창 닫기 메서드
    /// </summary>
    public event EventHandler Quit;

    /// <summary>
    /// 로그인 버튼 클리 이벤트 핸들러
    /// </summary>
    public event MouseEventHandler ClickOK
    {
      // Handlers go to both the stored delegate and btnLogin, so subscribers run alongside
      // BtnLogin_MouseClick when the login button is clicked.
      add
      {
        clickOKEventDele += value;
        // btnLogin is readonly and set in the constructor, so a subscription made from a base
        // constructor would only be kept in clickOKEventDele.
        if (this.btnLogin != null)
        {
          btnLogin.MouseClick += value;
        }
      }
      remove
      {
        clickOKEventDele -= value;
        if (this.btnLogin != null)
        {
          btnLogin.MouseClick -= value;
        }
      }
    }
    private MouseEventHandler clickOKEventDele;

    /// <summary>
    /// 로그인 상태
    /// </summary>
    public bool IsLogin { get { return isLogin; } set { isLogin = value; } }
    private bool isLogin;

    /// <summary>
    /// ID
    /// </summary>
    public string Id
    {
      get
      {
        // A null text comes back as an empty string, so callers never get null here.
        if (!String.IsNullOrEmpty(txtId.Text))
        {
          return txtId.Text;
        }
        else
        {
          return String.Empty;
        }
      }
      set { this.txtId.SetTypedText(value); }
    }

    /// <summary>
    /// 아이디를 저장 체크 상태
    /// </summary>
    public bool IsSaveIdChecked { get { return chkSaveId.IsChecked; } set { chkSaveId.IsChecked = value; } }

    /// <summary>
    /// 게스트 생성 창
    /// </summary>
    private CreateGuestWindow cgWin;
    /// <summary>
    /// ID를 입력하는 Label
    /// </summary>
    private readonly Label lblId;
    /// <summary>
    /// ID를 입력하는 TextBox
    /// </summary>
    private readonly TextBox txtId;
    /// <summary>
    /// Password를 입력하는 Label
    /// </summary>
    private readonly Label lblPwd;
    /// <summary>
    /// Password를 입력하는 TextBox
    /// </summary>
    private readonly TextBox txtPwd;
    /// <summary>
    /// 공지 글을 보여주는 Label
    /// </summary>
    private readonly Label lblNotice;
    /// <summary>
    /// 공지사항을 표시하는 Panel
    /// </summary>
    private readonly Panel pnlNotice;
    /// <summary>
    /// 로그인 버튼
    /// </summary>
    private readonly MainButton btnLogin;
    /// <summary>
    /// 게스트 버튼
    /// </summary>
    private readonly MainButton btnGuest;
    /// <summary>
    /// ID 저장여부 체크박스
    /// </summary>
    private readonly CheckBox chkSaveId;
    /// <summary>
    /// 회원가입 홈페이지 이동 버튼
    /// </summary>
    private readonly LabelButton lBtnSignUp;
    /// <summary>
    /// ID 찾기 홈페이지 이동 버튼
    /// </summary>
    private readonly LabelButton lBtnFindId;
    /// <summary>
    /// Password 찾기 홈페이지 이동 버튼
    /// </summary>
    private readonly LabelButton lBtnFindPwd;
    /// <summary>
    /// 텍스트 박스 리스트
    /// </summary>
    private List<TextBox> textBoxList = new List<TextBox>();
    /// <summary>
    /// 종료 버튼
    /// </summary>
    private readonly MainButton btnQuit;
    /// <summary>
    /// 공지사항
    /// </summary>
    private string noticeMsg = "";
    /// <summary>
    /// 서버 접속 정보 전송여부 체크플래그
    /// </summary>
    private bool isConnected = false;

    /// <summary>
    /// Login 창 생성자
    /// </summary>
    /// <param name="dicImage">이미지를 저장한 딕셔너리</param>
    /// <param name="dicFont">폰트를 저장한 딕셔너리</param>
    public LoginWindow(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
      : base(dicImage, dicFont)
    {
      HasComboBox = true;
      // The guest window is created disabled and only enabled by the guest button.
      cgWin = new CreateGuestWindow(dicImage, dicFont, null);
      cgWin.IsEnabled = false;
      const int BEGIN = 5;
      lblId = new Label(dicFont);
      lblId.Location = new Vector2(BEGIN, 60);
      lblId.Text = Translation.Trans("Identification") + " : ";

      txtId = new TextBox(dicImage, dicFont, "arial10");
      txtId.Location = new Vector2(110, 60);
      txtId.MaxChar = 15;
      txtId.Name = "ID";

      chkSaveId = new CheckBox(dicImage, dicFont);
      chkSaveId.Text = Translation.Trans("Save") + " ID";
      chkSaveId.Location = new Vector2(220, 60);

      lblPwd = new Label(dicFont);
      lblPwd.Location = new Vector2(BEGIN, 95);
      lblPwd.Text = Translation.Trans("Password") + " : ";

      txtPwd = new TextBox(dicImage, dicFont, "arial10");
      txtPwd.Location = new Vector2(110, 95);
      txtPwd.IsPassword = true;
      txtPwd.MaxChar = 15;
      txtPwd.Name = Translation.Trans("Password");

      btnLogin = new MainButton(dicImage, dicFont);
      btnLogin.Location = new Vector2(240, 90);
      btnLogin.Text = Translation.Trans("Log in");
      btnLogin.MouseClick += this.BtnLogin_MouseClick;

      btnGuest = new MainButton(dicImage, dicFont);
      btnGuest.Location = new Vector2(350, 90);
      btnGuest.Text = Translation.Trans("Guest");
      // Opening the guest window moves it in front of this window before the guest account request
      // is sent.
      btnGuest.MouseClick += (s, e) =>
      { 
        cgWin.IsEnabled = true;
        IsFront = false;
        cgWin.IsFront = true;
        RWConnection.BWrite("createGuest$", true);
      };

      lblNotice = new Label(dicFont);
      lblNotice.Location = new Vector2(BEGIN, BEGIN);
      pnlNotice = new Panel(dicImage, dicFont);
      pnlNotice.DefaultBackColor = Color.GhostWhite;
      pnlNotice.Controls.Add(lblNotice);
      pnlNotice.Location = new Vector2(BEGIN, 130);
      lBtnSignUp = new LabelButton(dicImage, dicFont);
      lBtnSignUp.Location = new Vector2(BEGIN + 15, 10);
      lBtnSignUp.Text = Translation.Trans("SIGN UP");
      lBtnSignUp.FontColor = Color.Yellow;
      lBtnSignUp.HasShadow = true;
      lBtnSignUp.MouseClick += (s, e) =>
      {
        Game1.OpenWebPage(WebSite.HomePage + "CreateUser.aspx" + "?lang=" + Game1.EnvLanguage);
      };
      lBtnFindId = new LabelButton(dicImage, dicFont);
      lBtnFindId.Text = Translation.Trans("FIND ID");
      lBtnFindId.FontColor = Color.Yellow;
      lBtnFindId.HasShadow = true;
      lBtnFindId.MouseClick += (s, e) =>
      {
        Game1.OpenWebPage(WebSite.HomePage + "FindId.aspx");
      };
      lBtnFindPwd = new LabelButton(dicImage, dicFont);
      lBtnFindPwd.Text = Translation.Trans("FIND PASSWORD");
      lBtnFindPwd.FontColor = Color.Yellow;
      lBtnFindPwd.HasShadow = true;
      lBtnFindPwd.MouseClick += (s, e) =>
      {
        Game1.OpenWebPage(WebSite.HomePage + "FindPwd.aspx");
      };

      List<KeyValuePair<string, string>> kvpList = new List<KeyValuePair<string, string>>();
      kvpList.Add(new KeyValuePair<string, string>("English", "en"));
      kvpList.Add(new KeyValuePair<string, string>("Español", "es"));
      
      btnQuit = new MainButton(dicImage, dicFont);
      btnQuit.Location = new Vector2(404, 8);
      btnQuit.Text = Translation.Trans("Quit");
      btnQuit.BackColor = Color.Tomato;
      btnQuit.MouseClick += (s, e) =>
      {
        // Quit is raised without a null check, so tapping Quit with no subscriber throws.
        Quit(null, null);
      };

      Controls.Add(cgWin);
      Controls.Add(lblId);
      Controls.Add(txtId);
      Controls.Add(lblPwd);
      Controls.Add(txtPwd);
      Controls.Add(btnLogin);
      Controls.Add(btnGuest);
      Controls.Add(pnlNotice);
      Controls.Add(chkSaveId);
      Controls.Add(lBtnSignUp);
      Controls.Add(lBtnFindId);
      Controls.Add(lBtnFindPwd);
      Controls.Add(btnQuit);
      // Child windows are given a priority 0.25 above this window; every other control is fixed at
      // 0.2.
      foreach (Control control in Controls)
      {
        if (control is Window)
        {
          control.Priority = this.Priority + 0.25f;
        }
        else
        {
          control.Priority = 0.2f;
        }
        // Text boxes are collected here, after all Controls.Add calls, so both txtId and txtPwd
        // end up in the list.
        if (control is TextBox)
        {
          textBoxList.Add(control as TextBox);
        }
      }
    }

    /// <summary>
    /// 로그인 버튼 클릭시
    /// </summary>
    private void BtnLogin_MouseClick(object sender, MouseEventArgs e)
    {
      // The button stays disabled until SetEnableLoginBtn(true) is called, which blocks repeated
      // login requests while one is pending.
      this.btnLogin.IsEnabled = false;
      //접속 로그인
      string id = Filter(txtId.Text);
      string pwd = Filter(txtPwd.Text);
      // '#' separates the fields, so Filter removes it from both values first. For example, ID
      // "a#b" and password "x/y" are sent as "login#ab#xy".
      RWConnection.BWrite("login#" + id + "#" + pwd, true);
    }

    /// <summary>
    /// 게스트 버튼을 활성화 시킨다.
    /// </summary>
    /// <param name="isEnabled">버튼 활성화 여부</param>
    public void SetBtnGuest(bool isEnabled)
    {
      btnGuest.IsEnabled = isEnabled;
    }

    /// <summary>
    /// 로그인 버튼을 활성화 시킨다.
    /// </summary>
    /// <param name="isEnabled">버튼 활성화 여부</param>
    public void SetEnableLoginBtn(bool isEnabled)
    {
      this.btnLogin.IsEnabled = isEnabled;
    }

    /// <summary>
    /// 공지 글을 설정한다
    /// </summary>
    /// <param name="notice">공지 글</param>
    public void SetNotice(string notice)
    {
      this.lblNotice.Text = notice;
      // The scroll bar is only ever turned on; a later, shorter notice leaves it on.
      if (this.lblNotice.Size.Y > this.pnlNotice.Size.Y)
      {
        pnlNotice.HasScrollBar = true;
      }
    }

    /// <summary>
    /// LoginWindow를 초기화 시킨다.
    /// </summary>
    public override void LoadContent()
    {
      base.LoadContent();
      // 홈페이지 이동 버튼의 위치를 설정한다.
      lBtnFindId.Location = this.lBtnSignUp.Location + new Vector2(lBtnSignUp.OriginSize.X + 20, 0f);
      lBtnFindPwd.Location = this.lBtnFindId.Location + new Vector2(lBtnFindId.OriginSize.X + 20, 0f);
      // 종료버튼 크기를 설정한다.
      btnQuit.ImageScale = new Vector2(0.7f);

      // Every child location is multiplied by 1.65. For example, txtId at (110, 60) moves to
      // (181.5, 99). The links must be positioned before this step so they get scaled too.
      Controls.ForEach(c =>
      {
        c.Zoom = new Vector2(1.65f);
        c.Location *= new Vector2(1.65f);
      });
      Zoom = new Vector2(1.65f);
      // 445 x 345 is set after the scale change, so it is the final window size.
      Size = new Point((300 + 10) + 135, 345);
      txtId.Size = new Point(100, 20);
      txtPwd.Size = new Point(100, 20);
      // The notice is cleared here, so SetNotice must be called after LoadContent for its text to
      // stay.
      this.lblNotice.Text = "";
      chkSaveId.ImageScale = new Vector2(0.55f, 0.6f);
      pnlNotice.Size = new Point(435, 205);
    }
    /// <summary>
    /// Control 을 업데이트한다
    /// </summary>
    /// <param name="mouseRect">마우스 위치</param>
    /// <param name="gameTime">GameTime 정보</param>
    public override void Update(Rectangle mouseRect, GameTime gameTime)
    {
      base.Update(mouseRect, gameTime);
      this.SetFrontControl(mouseRect);

      if (this.IsEnabled)
      {
        // isConnected is never reset, so the version line is sent only once per window instance.
        if (!this.isConnected)
        {
          this.isConnected = true;
          string APILevel = String.Empty;
          string serial = String.Empty;
          try
          {
            // '$' is the field separator, so it is replaced with '+' in device values. If reading
            // them throws, they are sent as empty fields.
            APILevel = Android.OS.Build.VERSION.SdkInt.ToString().Replace("$", "+");
            serial = Android.OS.Build.Serial.Replace("$", "+");
          }
          catch (Exception hide)
          {
          }
          RWConnection.BWrite("lgVer$" + Game1.Version + "$android$" + Game1.EnvLanguage + "$" + APILevel + "$" + serial, true);
        }
      }
    }

    /// <summary>
    /// 금지된 문자를 필터링한다.
    /// </summary>
    /// <param name="msg">필터링할 문자</param>
    /// <returns>필터링 된 문자</returns>
    private string Filter(string msg)
    {
      // "#>" is removed before "#" on its own. Otherwise its '#' would go first and leave a stray
      // '>'.
      msg = msg.Replace("$", "");
      msg = msg.Replace("#>", "");
      msg = msg.Replace("#", "");
      msg = msg.Replace("/", "");
      return msg;
    }

    /// <summary>
    /// 게스트 생성창에 Id와 Password를 설정한다
    /// </summary>
    /// <param name="gId">생성된 Id</param>
    /// <param name="gPwd">생성된 Password</param>
    public void SetGuest(string gId, string gPwd)
    {
      cgWin.GuestId = gId;
      cgWin.GuestPwd = gPwd;
    }

    /// <summary>
    /// 게스트 생성창에 결과 메세지를 보여줍니다.
    /// </summary>
    /// <param name="retVal">결과가 담긴 코드</param>
    /// <param name="retMsg">결과 메세지</param>
    public void SetResultMsg(string retVal, string retMsg)
    {
      cgWin.SetResultMsg(retVal, retMsg);
    }
  }
}
