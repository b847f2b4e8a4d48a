/*
 * Implements an on-screen text field that works in two modes. In editable mode, a click or touch
 * gives it focus and raises the static OpenInputDialog event. Characters then arrive through the
 * TypedText setter and editing keys through the SpecialKey setter. Each change runs SetTyping,
 * which rebuilds the shown text, recomputes the visible slice or wrapped rows and places the
 * cursor for Draw. In read-only mode, AddMessage appends wrapped text split into rows in txtArr,
 * and MoveToLastLine and the SetTxtScrollPos overloads pick the rows Draw shows while switching a
 * parent Panel's scroll bar. cursorPos indexes Text, while dispCursorPos is a column and row in
 * dispRowList, and the two are converted back and forth.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AndroidBingo.Controls
{
	internal class TextBox : Control
	{
		public static event EventHandler<StateEventArgs> OpenInputDialog;

		private int specialKey = 0;

		/// <summary>
		/// Works as a one-shot command: setting a key code performs that edit or cursor move, then
		/// the field is reset to 0 and the layout is refreshed, so the getter normally reads 0.
		/// </summary>
		public int SpecialKey
		{
			get { return specialKey; }
			set
			{
				specialKey = value;

				// Backspace removes the character left of the cursor and steps back. Delete
				// removes the character at the cursor and leaves cursorPos where it is.
				if (value == Convert.ToInt32(Keys.Back))
				{
					if (cursorPos > 0)
					{
						Text = Text.Remove(cursorPos - 1, 1);
						cursorPos--;
					}
				}
				else if (value == Convert.ToInt32(Keys.Delete))
				{
					if (cursorPos < Text.Length)
						Text = Text.Remove(cursorPos, 1);
				}
				else if (value == Convert.ToInt32(Keys.Home))
				{
					cursorPos = 0;
				}
				else if (value == Convert.ToInt32(Keys.End))
				{
					cursorPos = Text.Length;
				}
				else if (value == Convert.ToInt32(Keys.Space))
				{
					// MaxChar defaults to 0 and the constructor does not set it, so a space is
					// only inserted once MaxChar has been given a positive limit.
					if (Text.Length < MaxChar)
					{
						if (cursorPos < Text.Length)
							Text = Text.Insert(cursorPos, " ");
						else
							Text += " ";
						cursorPos++;
					}
				}
				else if (value == Convert.ToInt32(Keys.Left))
				{
					if (cursorPos > 0)
					{
						isBlink = true;
						if (!IsMultiLine)
							cursorPos--;
						else
						{
							// In multi-line mode column 0 has two states. isStartRow marks the
							// cursor drawn before the row's first character, and isEndRow marks it
							// drawn after the last character of the previous row. Both map to the
							// same cursorPos. The first row has no row above, so there Left always
							// steps back.
							if (dispCursorPos.X == 0)
							{
								// Leaves column 0 from its plain state, or from either state on
								// the first row, by stepping cursorPos back and marking the cursor
								// as drawn at the left edge of the same row.
								if (!isStartRow && !isEndRow || dispCursorPos.Y == 0)
								{
									prevCursorPos = cursorPos;

									cursorPos--;
									isStartRow = true;
									cursorLoc = new Vector2(0f, dispCursorPos.Y * fontHeight);
								}
								else
								{
									// Second press at column 0: moves the display cursor to the
									// last character of the previous row and draws it after that
									// character, without changing cursorPos.
									isEndRow = false;
									isStartRow = false;

									dispCursorPos.X = dispRowList[dispCursorPos.Y - 1].Length - 1;
									dispCursorPos.Y += dispCursorPos.Y > 0 ? -1 : 0;
									cursorLoc = new Vector2(GetLengthOfXVector(dispCursorPos), dispCursorPos.Y * fontHeight);
								}
							}
							else
							{
								prevCursorPos = cursorPos;
								// Leaving the end-of-row state only moves the display cursor back
								// a row. Otherwise Left steps cursorPos back and SetTyping
								// recomputes dispCursorPos.
								if (isEndRow)
								{
									isEndRow = false;
									dispCursorPos.X = dispRowList[dispCursorPos.Y - 1 > 0 ? dispCursorPos.Y - 1 : 0].Length - 1;
									dispCursorPos.Y += dispCursorPos.Y > 0 ? -1 : 0;
									cursorLoc = new Vector2(GetLengthOfXVector(dispCursorPos), dispCursorPos.Y * fontHeight);
								}
								else
									cursorPos--;
							}
						}
					}
				}
				else if (value == Convert.ToInt32(Keys.Right))
				{
					if (cursorPos < Text.Length)
					{
						isBlink = true;
						if (!IsMultiLine)
							cursorPos++;
						else
						{
							// dispCursorPos.X points at the character left of the cursor, so this
							// tests whether the cursor sits after the row's last character.
							if (dispCursorPos.X == dispRowList[dispCursorPos.Y].Length - 1)
							{
								// First press at a row's end shows the cursor at the left edge of
								// the next row without moving cursorPos. A second press then
								// advances cursorPos and clears both flags.
								if (!isEndRow && !isStartRow)
								{
									isEndRow = true;
									dispCursorPos.X = 0;
									dispCursorPos.Y++;
									cursorLoc = new Vector2(0f, dispCursorPos.Y * fontHeight);
								}
								else
								{
									isStartRow = false;
									prevCursorPos = cursorPos;
									isEndRow = false;
									cursorPos++;
								}
							}
							else
							{
								isStartRow = false;
								isEndRow = false;

								prevCursorPos = cursorPos;
								cursorPos++;
							}
						}
					}
				}
				else if (value == Convert.ToInt32(Keys.Up))
				{
					if (cursorPos <= Text.Length)
					{
						isBlink = true;
						if (IsMultiLine)
						{
							if (dispRowList.Count > 1 && dispCursorPos.Y > 0)
							{
								dispCursorPos.Y--;
								// Keeps the column while changing rows, clamped to the new row's
								// length. Example: rows "abcde","fg", cursor at (3,1) going down
								// becomes 5 + min(2, 4) = 7.
								ConvertDispToOriginCursorPos();

								if (isStartRow || isEndRow)
									cursorLoc = new Vector2(0f, dispCursorPos.Y * fontHeight);
							}
						}
					}
				}
				else if (value == Convert.ToInt32(Keys.Down))
				{
					if (cursorPos <= Text.Length)
					{

						isBlink = true;
						if (IsMultiLine)
						{
							// The last row has no row below, so Down does nothing there.
							if (dispRowList.Count > 1 && dispCursorPos.Y < dispRowList.Count - 1)
							{
								dispCursorPos.Y++;
								ConvertDispToOriginCursorPos();

								// Clamps cursorPos to the end of Text and puts the row back if the
								// mapping lands past the end.
								if (cursorPos > Text.Length)
								{
									dispCursorPos.Y--;
									cursorPos = Text.Length;
								}

								if (isStartRow || isEndRow)
									cursorLoc = new Vector2(0f, dispCursorPos.Y * fontHeight);
							}
						}
					}
				}
				else if (value == Convert.ToInt32(Keys.Enter))
					OnPressEnter(null);

				// Reset before SetTyping so the next assignment of the same key code still runs.
				specialKey = 0;
				SetTyping();
			}
		}

		private string typedText = string.Empty;

		/// <summary>
		/// Inserts the assigned text at the cursor, upper-cased when IsCapital is set, then clears
		/// the backing field, so the getter normally returns an empty string.
		/// </summary>
		public string TypedText
		{
			get { return typedText; }
			set
			{
				if (IsCapital)
					typedText = value.ToUpper();
				else
					typedText = value;

				// The MaxChar check happens before insertion. A multi-character typedText can
				// therefore push Text past MaxChar. The cursor moves past all of the inserted
				// text.
				if (Text.Length < MaxChar)
				{
					if (cursorPos == Text.Length)
					{
						Text += typedText;
						cursorPos = Text.Length;
					}
					else
					{
						Text = Text.Insert(cursorPos, typedText);
						cursorPos += typedText.Length;
					}
				}

				// Typing ends any row-edge state, so SetTyping is free to recompute the cursor
				// location.
				isStartRow = false;
				isEndRow = false;

				typedText = string.Empty;

				SetTyping();
			}
		}


		public event EventHandler PressEnter;
		public event MouseEventHandler MouseClick;
		public event MouseEventHandler OnCursor;
		public event MouseEventHandler OffCursor;

		/// <summary>
		/// The On* helpers raise their events only when a handler is attached. All callers in this
		/// class pass null event args.
		/// </summary>
		protected void OnOnCursor(MouseEventArgs e)
		{
			if (OnCursor != null)
			{
				OnCursor(this, e);
			}
		}

		protected void OnOffCursor(MouseEventArgs e)
		{
			if (OffCursor != null)
			{
				OffCursor(this, e);
			}
		}

		protected void OnMouseClick(MouseEventArgs e)
		{
			if (MouseClick != null)
			{
				MouseClick(this, e);
			}
		}

		protected virtual void OnPressEnter(EventArgs e)
		{
			if (PressEnter != null)
			{
				PressEnter(this, e);
			}
		}

		public bool IsNoRound { get; set; }

		public bool IsReadOnly { get; set; }

		public float FontSize { get; set; }

		public Color FontColor { get; set; }

		public bool IsPassword { get; set; }

		public SpriteFont Font { get; set; }

		public bool HasShadow { get; set; }

		public string FontStr { get; set; }

		public bool IsCapital { get; set; }

		public int MaxChar { get; set; }

		public bool IsMultiLine { get; set; }

		public bool IsNumber { get; set; }

		private List<int> unicodeList = new List<int>() { 0x00C1, 0x00C9, 0x00CD, 0x00D1, 0x00D3, 0x00DA, 0x00DC, 0x00BF,
																													0x00E1, 0x00E9, 0x00ED, 0x00F1, 0x00F3, 0x00FA, 0x00FC, 0x00A1 };
		private Dictionary<Keys, string[]> keyDic = new Dictionary<Keys, string[]>();

		private Dictionary<Keys, string[]> keyDicSpanish = new Dictionary<Keys, string[]>();

		/// <summary>
		/// Both dictionaries are kept for LoadContent, which looks up the "unit" image and the font
		/// named by fontStr, so those keys must be present by then.
		/// </summary>
		public TextBox(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, string fontStr)
		{
			this.dicImage = dicImage;
			this.dicFont = dicFont;

			Text = string.Empty;
			IsFront = true;
			FontColor = Color.Black;
			BackColor = Color.White;
			FontSize = 1f;
			FontStr = fontStr;
			IsFocus = false;

			MouseClick += new MouseEventHandler(TextBox_MouseClick);
			// Game1.TextCursor is shared by all text boxes. A box claims it with its hash code
			// while hovered, but only if no other box holds it, and releases it only if it is the
			// owner.
			OnCursor += (s, e) =>
			{
				if (Game1.TextCursor == 0)
					Game1.TextCursor = GetHashCode();
			};

			OffCursor += (s, e) =>
			{
				if (Game1.TextCursor == GetHashCode())
					Game1.TextCursor = 0;
			};
		}

		/// <summary>
		/// Focuses the box, puts the cursor at the end of the text, lays the text out and raises
		/// the static OpenInputDialog with this box as sender.
		/// </summary>
		public void TextBox_MouseClick(object sender, MouseEventArgs e)
		{
			IsFocus = true;
			cursorPos = Text.Length;
			SetTyping();
			if (OpenInputDialog != null)
				OpenInputDialog(this, null);
		}

		private string showText = string.Empty;

		private Dictionary<string, Texture2D> dicImage = new Dictionary<string, Texture2D>();
		private Dictionary<string, SpriteFont> dicFont = new Dictionary<string, SpriteFont>();

		private List<string> dispRowList = new List<string>();
		private Point dispCursorPos = new Point();

		private int cursorPos, time;

		private bool isBlink = false;
		private bool isPressed = false;
		private bool isEndRow = false, isStartRow = false;

		private string[] txtArr;
		private int endTextPos;

		private Vector2 posStartText = new Vector2(2, 0);
		private Vector2 subShowTextLength, cursorLoc;

		private float overflowHeight = 0f;
		private float fontHeight;
		private int txtStartRow = 0, txtEndRow = 0, prevTxtStartRow = 0;
		private int startTextPos = 0, cntChar = 0;
		private int modifiedCursorPos = 0;

		public override void LoadContent()
		{
			Image = dicImage["unit"];
			Font = dicFont[FontStr];
			// One less than the height of "a" in this font is used as the row height for cursor
			// placement, wrapped rows and scrolling.
			fontHeight = Font.MeasureString("a").Y - 1f;

			foreach (Control control in Controls)
				control.LoadContent();

			// Size is set after the child controls load, so every box starts at 50 by 20 whatever
			// size was set before.
			Size = new Point(50, 20);
		}

		public override void Update(Rectangle mouseRect, GameTime gameTime)
		{
			if (IsEnabled && !IsReadOnly)
			{
				if (IsFront)
				{
					if (Rect.Intersects(mouseRect))
					{
						// A click fires on release, not on press: isPressed remembers a press
						// inside the box, and OnMouseClick is raised when the button or touch is
						// released while still over it.
						if (Mouse.GetState().LeftButton == ButtonState.Pressed || InputTouch.GetTouchPressed())
						{
							if (!isPressed)
								isPressed = true;
						}
						else
						{
							OnOnCursor(null);
							if (isPressed)
							{
								isPressed = false;
								OnMouseClick(null);
							}
						}
					}

					// Leaving the box drops a pending press, so pressing inside and releasing
					// outside raises no click.
					if (!Rect.Intersects(mouseRect))
					{
						isPressed = false;
						OnOffCursor(null);
					}

					if (IsFocus)
					{
						// time counts Update calls, and the cursor blink flag flips on every 33rd
						// call while the box has focus.
						time++;
						if (time > 32)
						{
							time = 0;
							isBlink = isBlink ? false : true;
						}
					}
				}
				else
				{
					isPressed = false;
					OnOffCursor(null);
				}
			}
		}

		private string subShowText = string.Empty;
		private string prevShowText = "";
		private int prevCursorPos = 0;

		private void SetTyping()
		{
			// && binds tighter than ||, so layout is redone when the cursor moved outside a
			// row-edge state or when the text length changed. While isStartRow or isEndRow is set,
			// skipping layout keeps the row-edge cursor location set by SpecialKey from being
			// overwritten.
			if (!isStartRow && !isEndRow && prevCursorPos != cursorPos || showText.Length != Text.Length)
			{
				showText = "";
				if (IsPassword)
				{
					for (int i = 0; i < Text.Length; i++)
						showText += "*";
				}
				else
					showText = Text;

				SetTypingText();
			}
		}


		/// <summary>
		/// Counts how many characters, from startTextPos on, fit within Size.X. Example: width 50
		/// and 10-pixel characters give 5, because the sixth makes 60. The count is also stored in
		/// cntChar.
		/// </summary>
		private int CountChar(string pMsg)
		{
			string curStr = "";
			cntChar = 0;
			try
			{
				for (int i = startTextPos; i < pMsg.Length; i++)
				{
					curStr = string.Concat(curStr, pMsg[i]);

					if (Font.MeasureString(curStr).X > Size.X)
						break;

					cntChar++;
				}
			}
			catch (Exception ex)
			{
			}

			return cntChar;
		}

		/// <summary>
		/// Clears the text and scroll rows through AddMessage, then resets the cursor, the visible
		/// window and the wrapped rows.
		/// </summary>
		public void TextClear()
		{
			Text = string.Empty;
			AddMessage(Text);

			cursorPos = 0;
			startTextPos = 0;

			subShowText = string.Empty;

			dispRowList = new List<string>();
		}

		/// <summary>
		/// Clears the text and resets the overflow height. AddMessage calls this when more than 200
		/// rows are stored, after first setting txtEndRow to 0, so the nested AddMessage call does
		/// not land here again.
		/// </summary>
		public void IniText()
		{
			Text = string.Empty;
			AddMessage(Text);
			overflowHeight = Font.MeasureString(Text).Y - Size.Y;
			if (overflowHeight < 0)
				overflowHeight = 0f;
			GC.Collect();
		}

		public void AddMessage(string msg)
		{
			try
			{
				if (txtEndRow > 200)
				{
					txtEndRow = 0;
					IniText();
				}

				// Wraps a message wider than the box by inserting "\r\n" before the character
				// preceding the one that overflowed. The same insert in testMsg keeps both strings
				// aligned, and i += 2 skips the inserted pair.
				if (Font.MeasureString(msg).X > Size.X)
				{
					string testMsg = string.Empty;
					for (int i = 0; i < msg.Length; i++)
					{
						testMsg = string.Concat(testMsg, msg[i]);
						if (Font.MeasureString(testMsg).X > Size.X)
						{
							testMsg = testMsg.Insert(i - 1, "\r\n");
							msg = msg.Insert(i - 1, "\r\n");
							i += 2;
						}
					}
				}

				Text = string.Concat(Text, msg);
				// overflowHeight is how far the whole text is taller than the box, floored at 0.
				// Scrolling uses it to turn a thumb ratio into a start row.
				overflowHeight = Font.MeasureString(Text).Y - Size.Y;

				if (overflowHeight < 0)
					overflowHeight = 0f;

				string[] removeEnter = { "\r\n" };
				txtArr = Text.Split(removeEnter, StringSplitOptions.None);

				MoveToLastLine();
			}
			catch (Exception ex)
			{
			}
		}

		private void SetTypingText()
		{
			// modifiedCursorPos must be current before SetSubShowText, which compares it with the
			// visible substring's length.
			ModifyCursorPos();

			if (prevShowText != showText || prevCursorPos != cursorPos)
				SetSubShowText(showText);
		}

		/// <summary>
		/// Replaces all text, puts the cursor at the end and lays out the raw message directly,
		/// without SetTyping. The single-line path masks passwords itself.
		/// </summary>
		public void SetTypedText(string pMsg)
		{
			TextClear();

			Text = pMsg;

			cursorPos = Text.Length;
			ModifyCursorPos();

			SetSubShowText(pMsg);
		}

		/// <summary>
		/// Slides the single-line window [startTextPos, endTextPos) so the cursor stays inside it.
		/// Example: 5 characters fit, text length 8, cursor 8, start 0 gives end 5, then start
		/// shifts to 3 and end becomes 8.
		/// </summary>
		private void SetSubShowText(string pMsg)
		{
			if (cursorPos <= startTextPos)
				startTextPos = cursorPos;

			endTextPos = startTextPos + CountChar(pMsg);

			if (cursorPos > endTextPos)
			{
				while (cursorPos > endTextPos)
				{
					startTextPos++;
					endTextPos = startTextPos + CountChar(pMsg);
				}
			}
			// Storing the text and cursor used here lets SetTypingText skip the next layout when
			// neither changed.
			prevCursorPos = cursorPos;
			prevShowText = pMsg;

			if (!IsMultiLine)
			{
				subShowText = string.Empty;

				try
				{
					for (int i = startTextPos; i < endTextPos; i++)
					{
						subShowText = string.Concat(subShowText, IsPassword ? '*' : pMsg[i]);
					}
				}
				catch (Exception ex)
				{
				}
			}
			else
				SetDisplay(pMsg);

			if (!IsMultiLine)
			{
				// A cursor at the end of the visible text is drawn after its full width. Otherwise
				// cursorLoc is the width of the text left of the cursor.
				if (modifiedCursorPos == subShowText.Length)
					subShowTextLength = Font.MeasureString(subShowText);
				else if (modifiedCursorPos < subShowText.Length && modifiedCursorPos >= 0)
					cursorLoc = Font.MeasureString(subShowText.Remove(modifiedCursorPos));
			}
			else
			{
				ConvertOriginToDispCursorPos();
				// dispCursorPos points at the character before the cursor, so the x offset is the
				// width of that row through that character, and 0 at position 0.
				cursorLoc = new Vector2(string.IsNullOrEmpty(Text) || cursorPos == 0 ? 0f : GetLengthOfXVector(dispCursorPos), dispCursorPos.Y * fontHeight);
			}
		}

		/// <summary>
		/// Wraps greedily by character width: each row takes characters until the next one would
		/// exceed Size.X, then i-- retries that character on a new row. Example: width 50, 10-pixel
		/// characters, "abcdefg" gives "abcde","fg". Empty input leaves one empty row.
		/// </summary>
		private void SetDisplay(string msg)
		{
			dispRowList = new List<string>() { "" };
			string testMsg = string.Empty;
			for (int i = 0; i < msg.Length; i++)
			{
				testMsg = string.Concat(testMsg, msg[i]);
				if (Font.MeasureString(testMsg).X > Size.X)
				{
					dispRowList.Add("");
					testMsg = string.Empty;
					i--;
				}
				else
					dispRowList[dispRowList.Count - 1] = testMsg;
			}
		}

		/// <summary>
		/// Returns the pixel width of row pPos.Y from its start through column pPos.X inclusive,
		/// which is the x position just right of that character.
		/// </summary>
		private float GetLengthOfXVector(Point pPos)
		{
			string str = string.Empty;
			for (int i = 0; i < pPos.X + 1; i++)
				str = string.Concat(str, dispRowList[pPos.Y][i]);
			return Font.MeasureString(str).X;
		}

		/// <summary>
		/// Turns a row and column into a Text index: the lengths of the earlier rows plus the
		/// column + 1, clamped to the row's length. Example: rows "abc","de", (0,1) gives 3 + 1 =
		/// 4.
		/// </summary>
		private void ConvertDispToOriginCursorPos()
		{
			int total = 0;
			for (int i = 0; i < dispCursorPos.Y; i++)
				total += dispRowList[i].Length;

			if (dispCursorPos.Y < dispRowList.Count)
				total += dispRowList[dispCursorPos.Y].Length < dispCursorPos.X + 1 ? dispRowList[dispCursorPos.Y].Length : dispCursorPos.X + 1;

			cursorPos = total;
		}

		/// <summary>
		/// Finds the row and column of the character just before cursorPos by counting characters
		/// row by row. Example: rows "abc","de", cursorPos 4 gives (0,1). If cursorPos is past all
		/// rows, dispCursorPos is left unchanged.
		/// </summary>
		private void ConvertOriginToDispCursorPos()
		{
			int total = 0;
			if (cursorPos > 0)
			{
				for (int i = 0; i < dispRowList.Count; i++)
				{
					for (int j = 0; j < dispRowList[i].Length; j++)
					{
						total++;
						if (total == cursorPos)
							dispCursorPos = new Point(j, i);
					}
				}
			}
			else
				dispCursorPos = new Point();
		}

		private void ModifyCursorPos()
		{
			modifiedCursorPos = cursorPos - startTextPos;
		}

		/// <summary>
		/// Scrolls to the bottom. Example: 20 rows (txtEndRow 19), Size.Y 60 and fontHeight 15 give
		/// 4 visible rows and txtStartRow 15. A Panel parent gets a scroll bar only while the text
		/// is taller than the box.
		/// </summary>
		private void MoveToLastLine()
		{
			txtEndRow = txtArr.Length - 1;
			if (Font.MeasureString(Text).Y > Size.Y)
			{
				txtStartRow = txtEndRow - Convert.ToInt32(Size.Y / fontHeight);
				if (txtStartRow < 0)
					txtStartRow = 0;

				if (Parent is Panel)
				{

					if (!(Parent as Panel).HasScrollBar)
						(Parent as Panel).HasScrollBar = true;
					(Parent as Panel).SetThumbLoc();
				}
			}
			else
			{
				txtStartRow = 0;

				if (Parent is Panel)
				{
					if ((Parent as Panel).HasScrollBar)
						(Parent as Panel).HasScrollBar = false;
				}
			}
		}

		public void SetTxtScrollPos(decimal scrollRatio)
		{
			try
			{
				// scrollRatio is 0..1 of the overflow height. Example: overflowHeight 60, ratio 0.5 and
				// fontHeight 15 gives start row 2.
				txtStartRow = Convert.ToInt32(Math.Ceiling(overflowHeight * (float)scrollRatio / fontHeight));

				// The end row is the start plus the rows that fit. If that passes the last row,
				// the view snaps to the bottom instead.
				txtEndRow = txtStartRow + Convert.ToInt32(Size.Y / fontHeight);
				if (txtEndRow > txtArr.Length - 1)
					MoveToLastLine();
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Scrolls by upDown rows. Going past the bottom snaps to the last rows, and going above
		/// the top restores the previous start. thumbDiff is Size.Y * fontHeight / overflowHeight,
		/// so Size.Y 60, fontHeight 15 and overflow 90 give 10.
		/// </summary>
		public void SetTxtScrollPos(int upDown, out int thumbDiff)
		{
			prevTxtStartRow = txtStartRow;
			txtStartRow += upDown;

			txtEndRow = txtStartRow + Convert.ToInt32(Size.Y / fontHeight);
			if (txtEndRow > txtArr.Length - 1)
				MoveToLastLine();
			else if (txtStartRow < 0)
			{
				txtStartRow = prevTxtStartRow;
				txtEndRow = txtStartRow + Convert.ToInt32(Size.Y / fontHeight);
			}

			thumbDiff = Convert.ToInt32(Size.Y * fontHeight / overflowHeight);
		}

		public override void Draw(SpriteBatch sp)
		{
			if (IsEnabled)
			{
				if (!IsNoRound)
				{
					// Layer depths stack within the control: background at 0.08, border and cursor
					// at 0.082, text at 0.083. The scale vectors set each strip's extent, with the
					// background covering Size plus 2.
					sp.Draw(Image, Pos, null, BackColor, 0f, Center, new Vector2(Size.X + 2, Size.Y + 2), SpriteEffects.None, Level / 1000f + Priority + (0.08f));
					// Boarder Up
					sp.Draw(Image, Pos, null, Color.Black, 0f,
						Center, new Vector2(Size.X + 2, 1), SpriteEffects.None, Level / 1000f + Priority + (0.082f));

					// Boarder Left
					sp.Draw(Image, Pos, null, Color.Black, 0f,
						Center, new Vector2(1, Size.Y + 2), SpriteEffects.None, Level / 1000f + Priority + (0.082f));
					// Boarder Down
					sp.Draw(Image, Pos + new Vector2(0, Size.Y + 2), null, Color.Black, 0f,
						Center, new Vector2(Size.X + 2, 1), SpriteEffects.None, Level / 1000f + Priority + (0.082f));

					// Boarder Right
					sp.Draw(Image, Pos + new Vector2(Size.X + 2, 0), null, Color.Black, 0f,
						Center, new Vector2(1, Size.Y + 2 + 1), SpriteEffects.None, Level / 1000f + Priority + (0.082f));
				}
				if (!IsReadOnly)
				{
					// The cursor is drawn only on the visible half of the blink cycle kept by
					// Update.
					if (IsFocus && isBlink)
					{
						if (!IsMultiLine)
						{
							try
							{
								if (modifiedCursorPos == subShowText.Length)
									sp.Draw(Image,
										Pos + ((posStartText + new Vector2(subShowTextLength.X, 2)) * FontSize * Zoom), null,
										Color.Black, 0f, Center, new Vector2(2, fontHeight) * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.082f));
								else if (modifiedCursorPos < subShowText.Length && modifiedCursorPos >= 0)
									sp.Draw(Image,
										Pos + ((posStartText + new Vector2(cursorLoc.X, 2)) * FontSize * Zoom), null,
										Color.Black, 0f, Center, new Vector2(2, fontHeight) * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.082f));
							}
							catch (Exception ex)
							{
							}
						}
						else
							sp.Draw(Image,
								Pos + ((posStartText + new Vector2(cursorLoc.X * FontSize, cursorLoc.Y + 2)) * Zoom), null, Color.Black, 0f, Center,
								new Vector2(2, fontHeight) * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.082f));

					}

					// Editable single-line mode draws only the visible slice, and multi-line mode
					// draws every wrapped row one fontHeight below the previous one.
					if (!IsMultiLine)
						sp.DrawString(Font, subShowText, Pos + (new Vector2(0, 2) + (posStartText)) * Zoom,
							FontColor, 0f, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.083f));
					else
					{
						for (int i = 0; i < dispRowList.Count; i++)
							sp.DrawString(Font, dispRowList[i], Pos + (new Vector2(0, 2 + (i * fontHeight)) + (posStartText)) * Zoom,
											FontColor, 0f, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.083f));
					}
				}
				else
				{
					try
					{
						int i = 0;
						// In read-only mode a txtEndRow of 0 draws the whole Text at once.
						// Otherwise the rows from txtStartRow up to txtEndRow are drawn, each with
						// an optional dark half-transparent shadow offset by ceil(3 * FontSize)
						// and layered just under the text.
						if (txtEndRow == 0)
						{
							sp.DrawString(Font, Text, Pos, FontColor, 0f, Center, FontSize * Zoom,
								SpriteEffects.None, Level / 1000f + Priority + (0.083f));

							if (HasShadow)
								sp.DrawString(Font, Text, Pos + new Vector2((float)Math.Ceiling(3 * FontSize), (float)Math.Ceiling(3 * FontSize)), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.082f));
						}
						else
						{
							for (int j = txtStartRow; j < txtEndRow; j++)
							{
								sp.DrawString(Font, txtArr[j], new Vector2(Pos.X, Pos.Y + i * fontHeight * Zoom.Y), FontColor, 0f, Center, FontSize * Zoom,
									SpriteEffects.None, Level / 1000f + Priority + (0.083f));

								if (HasShadow)
									sp.DrawString(Font, txtArr[j], new Vector2(Pos.X, Pos.Y + i * fontHeight * Zoom.Y) + new Vector2((float)Math.Ceiling(3 * FontSize), (float)Math.Ceiling(3 * FontSize)), new Color(0.1f, 0.1f, 0.1f, 0.5f), 0f, Center, FontSize * Zoom, SpriteEffects.None, Level / 1000f + Priority + (0.082f));

								i++;
							}
						}

					}
					catch (Exception ex)
					{
					}
				}
			}
		}
	}
}
