/*
 * Runs a five-slot item bar inside a game panel; each button reports clicks to a handler that
 * calls the supplied UseItem delegate and removes the item when the delegate returns true. A Kind
 * of -1 marks an empty slot: AddItem fills the first empty slot, and Remove empties one and shifts
 * the rest left so filled slots stay together. Kind 1 items can carry a HasMulti flag, which
 * HasMulti sets or clears. LoadContent must run before Draw, because Draw renders the slot image.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

using AndroidBingo.Controls;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AndroidBingo
{
	internal class ItemPanel : GamePanel
	{
		private List<ItemButton> itemBtnList = new List<ItemButton>(5);
		
		private UseItemHandler UseItem;
		
		private Texture2D slotImage;
		
		private Dictionary<string, Texture2D> dicImage;
		private Dictionary<string, SpriteFont> dicFont;

		public ItemPanel(Dictionary<string, Texture2D> dicImage, Dictionary<string, SpriteFont> dicFont, UseItemHandler UseItem)
		{
			this.UseItem = UseItem;
			
			this.dicImage = dicImage;
			this.dicFont = dicFont;
			
			// 5個のボタンを横一列に並べる
			for(int i = 0; i < 5; i++)
			{
				ItemButton button = new ItemButton(dicImage, i);
				// Buttons sit 36 pixels apart starting at x=6, so slot 4 lands at x=150.
				button.Location = new Vector2(6 + (i * 36), 4);
				button.MouseClick += ItemBtn_MouseClick;
				itemBtnList.Add(button);
			}
			
			Controls.AddRange(itemBtnList);
			
			IsEnabled = false;
			
			foreach(ItemButton itemBtn in itemBtnList)
			{
				itemBtn.SetBtnWaiting();
			}
		}

		private void ItemBtn_MouseClick(object sender, MouseEventArgs e)
		{
			// アイテム発動
			if(((ItemButton)sender).Kind != -1 && UseItem(((ItemButton)sender).Kind, ((ItemButton)sender).Num))
			{
				Remove(((ItemButton)sender).Num);
			}
		}

		public override void LoadContent()
		{
			base.LoadContent();
			slotImage = dicImage["itemSlot"];
		}

		public void ClearItem()
		{
			foreach(ItemButton itemBtn in itemBtnList)
			{
				itemBtn.Kind = -1;
			}
		}

		public void SetStartItem(List<int> itemList)
		{
			for(int j = 0; j < itemList.Count; j++)
			{
				AddItem(itemList[j]);
			}
		}

		public void SetBtnScale()
		{
			for(int i = 0; i < itemBtnList.Count; i++)
			{
				itemBtnList[i].SetBtnWaiting();
			}
		}

		/// <summary>
		/// Passing true only flags kind-1 buttons and leaves the others as they are; passing false
		/// clears the flag on every button.
		/// </summary>
		public void HasMulti(bool hasMulti)
		{
			for(int i = 0; i < itemBtnList.Count; i++)
			{
				if (hasMulti)
				{
					if (itemBtnList[i].Kind == 1)
					{
						itemBtnList[i].HasMulti = true;
					}
				}
				else
				{
				    itemBtnList[i].HasMulti = false;
				}
			}
		}
		
		public bool GetHasOtherItem()
		{
			// True when any slot holds an item whose kind is neither empty nor 1.
			return itemBtnList.Where(b => (b.Kind != -1 && b.Kind != 1)).Count() > 0;
		}

		public int CountItem()
		{
			return itemBtnList.Count(i => i.Kind != -1);
		}
		
		public void AddItem(int kind)
		{
			// When all five slots are filled, the new kind is dropped without notice.
			if(itemBtnList.Count(i => i.Kind != -1) < itemBtnList.Count)
			{
				ItemButton itemBtn = itemBtnList.Find(i => i.Kind == -1);
				itemBtn.Kind = kind;
			}
		}

		public void Remove(int num)
		{
			bool hasMulti = false;
			
			ItemButton removeItemBtn = itemBtnList.Find(i => i.Num == num);
			
			// Removing a kind-1 item re-flags all remaining kind-1 items once compaction is done.
			if(removeItemBtn.Kind == 1)
			{
				hasMulti = true;
			}
			
			// 指定された数の場所のボタンアイテムを削除
			removeItemBtn.Kind = -1;
			
			// 空白を詰める
			List<ItemButton> itemBtns = itemBtnList.Where(i => i.Kind != -1).ToList();
			
			// Compaction copies Kind and the multi flag, so every other button state stays in its
			// slot. Used items leave no gap, and the rest shift left in their original order.
			for(int i = 0; i < itemBtnList.Count; i++)
			{
				if(i < itemBtns.Count)
				{
					// For example, kinds [3,1,2,-1,-1] with slot 0 removed become [1,2,-1,-1,-1].
					itemBtnList[i].Kind = itemBtns[i].Kind;
					itemBtnList[i].HasMulti = itemBtns[i].HasMulti;
				}
				else
				{
					itemBtnList[i].Kind = -1;
					itemBtnList[i].HasMulti = false;
				}
			}
		
			if(hasMulti)
			{
				HasMulti(true);
			}
		}

		public override void Update(Rectangle mouseRect, GameTime gameTime)
		{
			base.Update(mouseRect, gameTime);
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			base.Draw(spriteBatch);
			
			// The second draw is a translucent dark copy offset by 3 pixels, with a depth 0.002
			// lower than the slot's.
			spriteBatch.Draw(slotImage, Pos, null, Color.White, 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.05f);
			spriteBatch.Draw(slotImage, Pos + new Vector2(3, 3), null, new Color(0.1f, 0.1f, 0.1f, 0.5f), 0, Center, 1f, SpriteEffects.None, Level / 1000f + Priority + 0.048f);
		}
	}
}
