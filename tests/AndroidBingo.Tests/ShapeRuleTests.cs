using System.Collections.Generic;
using System.Linq;
using AndroidBingo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AndroidBingo.Tests
{
    /// <summary>
    /// The payout rule: CheckShape.CompareMark run after every ball on a card of real
    /// NumberPanels, with the RefMark patterns. No LoadContent, so no graphics device.
    /// </summary>
    public class ShapeRuleTests
    {
        const decimal bet = 2;

        readonly NumberPanel[,] numPnlArr = new NumberPanel[4, 5];
        readonly CheckShape chkShape;
        readonly List<Point> countLineList = new List<Point>();
        readonly List<int> preBingoList = new List<int>();

        public ShapeRuleTests()
        {
            var dicImage = new Dictionary<string, Texture2D>();
            var dicFont = new Dictionary<string, SpriteFont>();
            var miniBoardPnl = new MiniBoardPnl(dicImage, dicFont, new Dictionary<int, Color>());
            // Reset sets SelectedShape to -1, so MarkShape asks no Manager for an item drop.
            miniBoardPnl.Reset();

            // Laid out as BoardPanel does; the cell at (row, col) holds number row * 5 + col + 1.
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 5; col++)
                {
                    numPnlArr[row, col] = new NumberPanel(dicImage, dicFont, new Dictionary<int, Rectangle>());
                    numPnlArr[row, col].Location = new Vector2(3 + col * 57, 28 + row * 43);
                    numPnlArr[row, col].Number = row * 5 + col + 1;
                }

            chkShape = new CheckShape(miniBoardPnl, (board, loc) => countLineList.Add(loc), 0,
                (preBingoNum, profit) => preBingoList.Add(preBingoNum));
        }

        /// <summary>
        /// One ball: marks the cell and checks the card, as BoardPanel.MarkNum does.
        /// </summary>
        void Mark(int row, int col)
        {
            numPnlArr[row, col].IsChecked = true;
            numPnlArr[row, col].IsPreChecked = false;
            chkShape.CompareMark(numPnlArr, bet);
        }

        [Fact]
        public void RowOneShortThenComplete_PaysLineOnce_SecondRowPaysTwoLines()
        {
            for (int col = 0; col < 4; col++)
                Mark(0, col);

            Assert.True(numPnlArr[0, 4].IsPreChecked);
            Assert.Equal(new List<int> { 0 }, numPnlArr[0, 4].PreShapeList);
            Assert.Equal(new List<Point> { new Point(0, 4) }, countLineList);
            Assert.Equal(0, chkShape.Profit);

            Mark(0, 4);
            Assert.Equal(CheckShape.Precio[0] * bet, chkShape.Profit);
            Assert.Equal(new List<int> { 0 }, chkShape.CompleteShapeList);
            Assert.Empty(numPnlArr[0, 4].PreShapeList);

            // A second full row pays the two-line shape, not another line.
            for (int col = 0; col < 4; col++)
                Mark(2, col);
            Assert.Contains(numPnlArr[2, 4].PreShapeList, key => key % 100 == 3);
            Mark(2, 4);

            Assert.Equal((CheckShape.Precio[0] + CheckShape.Precio[3]) * bet, chkShape.Profit);
            Assert.Equal(new List<int> { 0, 3 }, chkShape.CompleteShapeList);
            // The paid variant (key / 100) is the pattern of exactly rows 0 and 2, the cells
            // BoardPanel marks blue.
            int variant = chkShape.ModifiedCompleteShapeList.Find(key => key % 100 == 3) / 100;
            bool[,] refArr = new RefMark().GetRefMark(3, variant);
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 5; col++)
                    Assert.Equal(row == 0 || row == 2, refArr[row, col]);
        }

        [Fact]
        public void FullCard_PaysShape13_AfterPreBingo_AndStopsChecking()
        {
            decimal profitBeforeLast = 0;
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 5; col++)
                {
                    if (row == 3 && col == 4)
                        profitBeforeLast = chkShape.Profit;
                    Mark(row, col);
                }

            // At 19 marks the last cell was the pre-bingo number, reported once.
            Assert.Equal(new List<int> { 20 }, preBingoList);
            Assert.True(numPnlArr[3, 4].IsPreBingo);
            Assert.Contains(13, chkShape.CompleteShapeList);
            Assert.Equal(CheckShape.Precio[13] * bet, chkShape.Profit - profitBeforeLast);

            int cntComplete = chkShape.CompleteShapeList.Count;
            decimal profit = chkShape.Profit;
            chkShape.CompareMark(numPnlArr, bet);
            Assert.Equal(cntComplete, chkShape.CompleteShapeList.Count);
            Assert.Equal(profit, chkShape.Profit);
            Assert.Single(preBingoList);
        }

        [Fact]
        public void MarkingEachShapePattern_PaysThatShape_AndOnlyShapesItHolds()
        {
            foreach (int shape in new[] { 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 12 })
                new ShapeRuleTests().MarkOnly(shape);
        }

        void MarkOnly(int shape)
        {
            RefMark refMark = new RefMark();
            bool[,] refArr = refMark.GetRefMark(shape, 0);
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 5; col++)
                    if (refArr[row, col])
                        Mark(row, col);

            Assert.Contains(shape, chkShape.CompleteShapeList);
            // Every paid shape has some variant whose cells are all marked.
            foreach (int paid in chkShape.CompleteShapeList)
            {
                int cntVariant = paid == 0 ? 4 : paid == 3 ? 6 : 1;
                Assert.Contains(Enumerable.Range(0, cntVariant), variant =>
                {
                    bool[,] paidArr = refMark.GetRefMark(paid, variant);
                    for (int row = 0; row < 4; row++)
                        for (int col = 0; col < 5; col++)
                            if (paidArr[row, col] && !numPnlArr[row, col].IsChecked)
                                return false;
                    return true;
                });
            }
            Assert.Equal(chkShape.CompleteShapeList.Sum(s => CheckShape.Precio[s]) * bet, chkShape.Profit);
        }
    }
}
