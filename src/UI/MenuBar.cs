using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AndroidBingo.Controls;

namespace AndroidBingo.UI
{
  /// <summary>
  /// Top bar with an Option button and a full-screen check box. It raises events and leaves the
  /// actual handling to its subscribers.
  /// </summary>
  class MenuBar : Panel
  {
    /// <summary>
    /// 전체 화면 설정 이벤트 핸들러
    /// </summary>
    public event EventHandler<BooleanEventArgs> SetFullScreen;

    protected virtual void OnSetFullScreen(BooleanEventArgs e)
    {
      EventHandler<BooleanEventArgs> handler = SetFullScreen;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// 전체화면 설정 여부 체크플래그
    /// </summary>
    public bool IsFullScreen
    {
      get
      {
        return this.isFullScreen;
      }
      set
      {
        this.isFullScreen = value;

        // The setter can run before the check box exists, so the check is skipped while it is
        // null.
        if (this.chkFullScreen != null)
        {
          this.chkFullScreen.IsChecked = value;
        }
      }
    }
    private bool isFullScreen;

    /// <summary>
    /// 옵션 창 여는 이벤트 핸들러
    /// </summary>
    public event EventHandler<MouseEventArgs> OpenOptionWindow;

    protected virtual void OnOpenOptionWindow(MouseEventArgs e)
    {
      EventHandler<MouseEventArgs> handler = this.OpenOptionWindow;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// 전체 화면 설정 버튼
    /// </summary>
    private readonly CheckBox chkFullScreen;
    /// <summary>
    /// 옵션 창을 여는 버튼
    /// </summary>
    private readonly MainButton btnOption;
    /// <summary>
    /// 전체화면 버튼
    /// </summary>
    private readonly MainButton btnFullScreen;

    public MenuBar(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
      : base(dicImage, dicFont)
    {
      btnOption = new MainButton(dicImage, dicFont);
      btnOption.Location = new Vector2(400, 5);
      btnOption.Text = "Opción";
      btnOption.MouseClick += this.btnOption_MouseClick;

      chkFullScreen = new CheckBox(dicImage, dicFont);
      chkFullScreen.Location = new Vector2(500, 5);
      chkFullScreen.Text = "Pantalla completa";
      chkFullScreen.MouseClick += this.ChkFullScreen_MouseClick;


      this.Controls.Add(btnOption);
      this.Controls.Add(chkFullScreen);

      this.IsFront = true;
    }

    /// <summary>
    /// 전체 화면 설정 버튼 클릭 시
    /// </summary>
    private void ChkFullScreen_MouseClick(object sender, MouseEventArgs e)
    {
      // The check box state is taken as the new setting, and then subscribers get the same value
      // in Flag.
      this.IsFullScreen = chkFullScreen.IsChecked;
      BooleanEventArgs args = new BooleanEventArgs();
      args.Flag = this.IsFullScreen;
      this.OnSetFullScreen(args);
    }

    /// <summary>
    /// 옵션 창을 여는 버튼 클릭 시
    /// </summary>
    private void btnOption_MouseClick(object sender, MouseEventArgs e)
    {
      // Handlers receive null instead of MouseEventArgs.
      this.OnOpenOptionWindow(null);
    }
  }
}
