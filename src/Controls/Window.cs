/*
 * Implements a draggable framed panel control that owns a title label and a close button as child
 * controls. The constructor wires the close button so that a click disables the window and raises
 * CloseWindow. LoadContent loads the children first, then assigns the shared "unit" texture and
 * "arial20" font, and sizes the window to its text if it still has no size. Update passes input to
 * the children and tracks a press in the top strip of the window to drag it. Draw stretches that
 * one texture into body, shadow and border rectangles at separate layer depths and draws the
 * children between them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Collections;
using System.Linq;
using AndroidBingo.Collections;
namespace AndroidBingo.Controls
{
  class Window : Control
  {
    public bool IsFixed { get; set; }
    private bool hasCloseWin = false;
    /// <summary>
    /// Setting this also turns the close button on or off; the constructor creates that button
    /// disabled.
    /// </summary>
    public bool HasCloseWin
    {
      get { return hasCloseWin; }
      set
      {
        hasCloseWin = value;

        if (iBtnClose != null)
        {
          iBtnClose.IsEnabled = value;
        }
      }
    }

    /// <summary>
    /// Hides the base Size so that a resize moves the close button to 30 scaled pixels from the
    /// right edge, but only while HasCloseWin is true.
    /// </summary>
    public new Point Size
    {
      get { return base.Size; }
      set
      {
        base.Size = value;
        if (hasCloseWin && iBtnClose != null)
        {
          iBtnClose.Location = new Vector2(Size.X - 30 * Zoom.X, iBtnClose.Location.Y * Zoom.Y);
        }
      }
    }

    public bool IsLoading { get; set; }
    public bool IsPopUp { get; set; }

    WindowLocation winLoc;
    public enum WindowLocation
    {
      Left,
      Right,
      Top,
      Bottom,
      Center
    }

    /// <summary>
    /// Setting this computes Location once, from the current Size, against the screen when there is
    /// no Parent and against the parent control's Size otherwise. A later Size change does not move
    /// the window, so set Size first. Example: Center on an 800x480 screen with a 200x100 window
    /// gives Location (300, 190).
    /// </summary>
    public WindowLocation StartLocation
    {
      get { return winLoc; }
      set
      {
        winLoc = value;

        if (Parent == null)
        {
          if (winLoc == WindowLocation.Left)
          {
            Location = new Vector2(0, Game1.Height / 2 - Size.Y / 2);
          }
          else if (winLoc == WindowLocation.Right)
          {
            Location = new Vector2(Game1.Width - Size.X, Game1.Height / 2 - Size.Y / 2);
          }
          else if (winLoc == WindowLocation.Top)
          {
            Location = new Vector2(Game1.Width / 2 - Size.X / 2, 0);
          }
          else if (winLoc == WindowLocation.Bottom)
          {
            Location = new Vector2(Game1.Width / 2 - Size.X / 2, Game1.Height - Size.Y);
          }
          else if (winLoc == WindowLocation.Center)
          {
            Location = new Vector2(Game1.Width / 2 - Size.X / 2, Game1.Height / 2 - Size.Y / 2);
          }
        }
        else
        {
          if (winLoc == WindowLocation.Left)
          {
            Location = new Vector2(0, (Parent as Control).Size.Y / 2 - Size.Y / 2);
          }
          else if (winLoc == WindowLocation.Right)
          {
            Location = new Vector2((Parent as Control).Size.X - Size.X, (Parent as Control).Size.Y / 2 - Size.Y / 2);
          }
          else if (winLoc == WindowLocation.Top)
          {
            Location = new Vector2((Parent as Control).Size.X / 2 - Size.X / 2, 0);
          }
          else if (winLoc == WindowLocation.Bottom)
          {
            Location = new Vector2((Parent as Control).Size.X / 2 - Size.X / 2, (Parent as Control).Size.Y - Size.Y);
          }
          else if (winLoc == WindowLocation.Center)
          {
            Location = new Vector2((Parent as Control).Size.X / 2 - Size.X / 2, (Parent as Control).Size.Y / 2 - Size.Y / 2);
          }
        }

      }
    }

    public bool HasComboBox
    {
      get;
      set;
    }

    SpriteFont font;
    public SpriteFont Font
    {
      get { return font; }
      // The title label is created in the constructor, so it always receives the same font.
      set { font = value; lblTitle.Font = font; }
    }

    public event MouseEventHandler CloseWindow;

    protected virtual void OnCloseWindow(MouseEventArgs e)
    {
      MouseEventHandler handler = CloseWindow;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    string text = "";
    /// <summary>
    /// Setting the text shows the title label and, once a font is loaded, resizes the window to the
    /// measured text. Through the Size setter that resize also moves the close button. Before
    /// LoadContent the font is null, and the size is left for LoadContent to set.
    /// </summary>
    public new string Text
    {
      get { return text; }
      set
      {
        text = value;
        if (lblTitle != null)
        {
          lblTitle.IsEnabled = true;
          lblTitle.Text = text;
          if (font != null) Size = new Point((int)font.MeasureString(Text).X, (int)font.MeasureString(Text).Y);
        }
      }
    }

    private Label lblTitle;
    protected ImageButton iBtnClose;
    private Hashtable htEffect;
    private Dictionary<string, Texture2D> dicImage;
    private Dictionary<string, SpriteFont> dicFont;

    Vector2 diffFromMouse = Vector2.Zero;
    bool isPressed = false;
    /// <summary>
    /// The window starts in front and active. The title label and close button start disabled and
    /// are added to Controls in that order.
    /// </summary>
    public Window(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont)
    {
      this.dicImage = dicImage;
      this.dicFont = dicFont;

      IsFront = true;

      lblTitle = new Label(dicFont);
      lblTitle.Location = new Vector2(5, 0);
      lblTitle.IsEnabled = false;

      iBtnClose = new ImageButton(dicImage, "btnClose", new Rectangle(0, 0, 30, 30));
      iBtnClose.IsEnabled = false;
      iBtnClose.MouseClick += new MouseEventHandler(IBtnClose_MouseClick);

      Controls.Add(lblTitle);
      Controls.Add(iBtnClose);
      BackColor = new Color(200, 200, 255);

      IsActive = true;
    }

    /// <summary>
    /// This overload also supplies the table of sound instances that PlayEffect reads. With the
    /// other overload htEffect stays null, and PlayEffect's catch block logs the resulting
    /// exception.
    /// </summary>
    public Window(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, Hashtable htEffect)
      : this(dicImage, dicFont)
    {
      this.htEffect = htEffect;
    }

    /// <summary>
    /// Disabling the window makes Update skip it. CloseWindow is raised with null arguments, so
    /// handlers must not read e.
    /// </summary>
    void IBtnClose_MouseClick(object sender, MouseEventArgs e)
    {
      IsEnabled = false;
      OnCloseWindow(null);
    }



    public override void LoadContent()
    {
      lock (Controls)
      {
        foreach (Control ctrl in Controls)
        {
          ctrl.LoadContent();
        }
      }

      // Both dictionaries must hold these keys, or the indexers throw KeyNotFoundException.
      Image = dicImage["unit"];
      Font = dicFont["arial20"];

      // Only fills in a size when none was set, so an explicit Size survives loading.
      if (Size == new Point(0, 0))
        Size = new Point((int)font.MeasureString(Text).X, (int)font.MeasureString(Text).Y);
    }

    public override void Update(Rectangle mouseRect, GameTime gameTime)
    {
      // Nothing is updated while the window is disabled, while it is loading, or while the game is
      // inactive.
      if (IsEnabled && Manager.isActiveGame && !IsLoading)
      {
        lock (Controls)
        {
          // While any child Window is active, only child windows are updated, so the other
          // controls ignore input until that child goes inactive.
          if (Controls.Count(c => c is Window && c.IsActive) == 0)
          {
            foreach (Control ctrl in Controls)
            {
              ctrl.Update(mouseRect, gameTime);
            }
          }
          else
          {
            foreach (Control ctrl in Controls)
            {
              if (ctrl is Window) ctrl.Update(mouseRect, gameTime);
            }
          }

          if (Rect.Intersects(mouseRect))
          {
            if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
            {
              if (IsFront)
              {
                if (!isPressed)
                {
                  // The drag offset is taken only on the first frame of a press, and only when the
                  // pointer is within the top 30 * Zoom.Y pixels. The offset is the pointer
                  // position minus Location.
                  if (mouseRect.Y < Rect.Top + 30 * Zoom.Y)
                  {
                    diffFromMouse = new Vector2(mouseRect.X, mouseRect.Y) - Location;
                  }
                }

                isPressed = true;
                IsActive = true;
              }
            }
            // A release needs both the mouse button and the touch to report released.
            if (Mouse.GetState().LeftButton == ButtonState.Released && InputTouch.GetTouchReleased())
            {
              if (isPressed)
              {
                diffFromMouse = Vector2.Zero;
                isPressed = false;
              }
            }
          }

          // A zero offset also means "not dragging", so a press exactly on Location does not drag.
          // Example: a press at (110, 215) with the window at (100, 200) stores (10, 15). Moving
          // the pointer to (150, 300) then puts the window at (140, 285).
          if (isPressed && !IsFixed && diffFromMouse != Vector2.Zero)
          {
            Location = new Vector2(mouseRect.X, mouseRect.Y) - diffFromMouse;
          }

          // With the pointer outside and still held, a pop-up window stays active and any other
          // window becomes inactive.
          if (!Rect.Intersects(mouseRect))
          {
            if (Mouse.GetState().LeftButton == ButtonState.Released && InputTouch.GetTouchReleased())
            {
              diffFromMouse = Vector2.Zero;
              isPressed = false;
            }
            else if (IsPopUp)
            {
              IsActive = true;
            }
            else
            {
              IsActive = false;
            }
          }
        }
      }
    }

    /// <summary>
    /// An effect plays only when its instance is stopped, so repeated calls do not restart a sound
    /// that is still playing. A missing key or a non-SoundEffectInstance entry ends in the catch
    /// block.
    /// </summary>
    protected void PlayEffect(string effectName)
    {
      try
      {
        if (htEffect.Count > 0 && htEffect[effectName] != null && ((SoundEffectInstance)htEffect[effectName]).State == SoundState.Stopped)
        {
          ((SoundEffectInstance)htEffect[effectName]).Play();
        }
      }
      catch (Exception)
      {
        Manager.WriteLine("ex eff");
      }
    }


    public override void Draw(SpriteBatch sp)
    {
      if (IsVisible)
      {
        // In this mode the body colour is fixed to Gainsboro and the shadow offset is not zoomed.
        // A CornflowerBlue title strip is also drawn, 30 pixels high and scaled by ImageScale and
        // Zoom.
        if (HasComboBox)
        {
          // Layer depths order the parts: shadow at 0.07, body at 0.08, title bar at 0.081, border
          // at 0.082, all offset by Level/1000 and Priority.
          sp.Draw(Image, Pos, null, Color.Gainsboro, 0, Center, new Vector2(Size.X, Size.Y), 0, Level / 1000f + Priority + 0.08f);

          sp.Draw(Image, Pos + new Vector2(6, 6), null, new Color(.1f, .1f, .1f, .5f), 0, Center, new Vector2(Size.X, Size.Y), 0, Level / 1000f + Priority + 0.07f);
          sp.Draw(Image, Pos, null, Color.CornflowerBlue, 0, Center, new Vector2(Size.X, 30 * ImageScale.Y * Zoom.Y), 0, Level / 1000f + Priority + 0.081f);
        }
        else
        {
          sp.Draw(Image, Pos, null, BackColor, 0, Center, new Vector2(Size.X, Size.Y), 0, Level / 1000f + Priority + 0.08f);

          sp.Draw(Image, Pos + new Vector2(6, 6) * Zoom, null, new Color(.1f, .1f, .1f, .5f), 0, Center, new Vector2(Size.X, Size.Y), 0, Level / 1000f + Priority + 0.07f);
        }

        lock (Controls)
        {
          foreach (Control ctrl in Controls)
          {
            ctrl.Draw(sp);
          }
        }


        // Four 2-pixel black strips form the top, left, bottom and right edges. The right strip is
        // 2 * Zoom.Y longer so that it covers the bottom-right corner.
        sp.Draw(Image, Pos, null, Color.Black, 0, Center, new Vector2(Size.X, 2 * Zoom.Y), 0, Level / 1000f + Priority + 0.082f);
        sp.Draw(Image, Pos, null, Color.Black, 0, Center, new Vector2(2 * Zoom.X, Size.Y), 0, Level / 1000f + Priority + 0.082f);

        sp.Draw(Image, new Vector2(Pos.X, Pos.Y + Size.Y), null, Color.Black, 0, Center, new Vector2(Size.X, 2 * Zoom.Y), 0, Level / 1000f + Priority + 0.082f);
        sp.Draw(Image, new Vector2(Pos.X + Size.X, Pos.Y), null, Color.Black, 0, Center, new Vector2(2 * Zoom.X, Size.Y + 2 * Zoom.Y), 0, Level / 1000f + Priority + 0.082f);

        if (IsLoading)
        {
          // The loading notice is drawn at Priority + 0.1 without Level, so it sits above the
          // border for low Level values.
          sp.DrawString(font, "Please Wait..", Pos + new Vector2(0, 0), Color.Red, 0, Vector2.Zero, Zoom, SpriteEffects.None, Priority + 0.1f);
        }
      }
    }

  }
}
