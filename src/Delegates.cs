/*
 * Declares the game kinds, the background themes and the callback signatures passed between game
 * parts, covering button enabling, per-frame updates, bingo progress, ball selection and item use;
 * two control event signatures sit in a nested namespace.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace AndroidBingo
{
    enum GameKind
    {
        Bingo, Holdem
    }
    enum BgTheme
    {
        cloud
    }
    delegate void ButtonEnableHandler(string btn, bool isEnabled);
    delegate void UpdateHandler(GameTime gameTime);
    delegate void HasMultiItemBtnHandler(bool isMulti);
    delegate bool IsShowCenterBallHandler();
    delegate void SetCountLineHandler(int board, Point loc);
    delegate void CheckPreBingoHandler(int preBingoNum, decimal profit);
    delegate void SelectNumBallHandler(int num);
    delegate bool UseItemHandler(int kind,int itemOrder);
   
}
namespace AndroidBingo.Controls
{
    delegate void MouseEventHandler(object sender, MouseEventArgs e);
    delegate void VoidEventHandler(object sender);
}
