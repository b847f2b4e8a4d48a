/*
 * Scores one 4-by-5 bingo card against fourteen shapes, some with several variants given by
 * RefMark as boolean masks. CompareMark makes two passes from shape 13 down to 0: the first pays
 * shapes whose cells are now all checked, and the second records variants that are one cell short,
 * marking that cell and the mini board. A variant is paid only if an earlier call recorded it as
 * one cell short. A one-short run (shape 13) is reported through CheckPreBingo together with the
 * profit so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace AndroidBingo
{
    class CheckShape
    {
        #region field
        SetCountLineHandler SetCountLine;
        CheckPreBingoHandler CheckPreBingo;

        /// <summary>
        /// Payout multipliers indexed by shape; each completed shape adds Precio[shape] times the
        /// bet, e.g. shape 5 on a bet of 2 adds 200.
        /// </summary>
        public static decimal[] Precio = {
                                        5, //런 안타는 가
                                        5, 
                                        10 ,
                                         30,
                                         50,
                                         100,
                                         150,
                                         200,
                                         250,
                                         300,
                                         400,
                                         450,
                                         600,
                                         3000 //잭팟
                                     };
        int boardNumber;
        /// <summary>
        /// Maps a variant key (shape + variant * 100) to the single unchecked cell recorded for it.
        /// </summary>
        Dictionary<int, Point> dicPreShape;
        public bool HasExtraShape { get; set; }
        MiniBoardPnl miniBoardPnl;
        #endregion

        #region property
        public int PreBingoNumber { get; set; }
        /// <summary>
        /// 추가될 모양들..
        /// </summary>
        public List<int> CompleteShapeList { get; set; }
        /// <summary>
        /// 추가된거 중 추가되어야 할 것.
        /// </summary>
        public List<int> ModifiedCompleteShapeList { get; set; }
        /// <summary>
        /// 베팅금액 * 증가치
        /// </summary>
        public decimal Profit { get; set; }
        #endregion

        #region constructor
        RefMark refMark = new RefMark();
        public CheckShape(MiniBoardPnl miniBoardPnl, SetCountLineHandler SetCountLine, int boardNumber, CheckPreBingoHandler CheckPreBingo)
        {
            this.miniBoardPnl = miniBoardPnl;
            this.SetCountLine = SetCountLine;
            this.CheckPreBingo = CheckPreBingo;
            this.boardNumber = boardNumber;
            Reset();
        }
        #endregion

        #region method
        public void Reset()
        {            
            // -1 means no pending run to report.
            PreBingoNumber = -1;
            Profit = 0;
            CompleteShapeList = new List<int>();
            ModifiedCompleteShapeList = new List<int>();
            dicPreShape = new Dictionary<int, Point>();
            HasExtraShape = false;
        }

        //매 체크마다 모양 검사 베팅금액 전달
        public void CompareMark(NumberPanel[,] numPnlArr, decimal bet)
        {
            // Pass 0 pays completed shapes, and pass 1 records near-complete ones. Once shape 13
            // is in CompleteShapeList, every iteration of both passes stops immediately.
            for (int loop = 0; loop < 2; loop++)//pre먼저
                for (int shapeIndex = 13; shapeIndex >= 0; shapeIndex--)//14가지 경우..런부터 체크한다.. 이중 반복문으로..(많은 순으로 리셋되고 새롭게 모양이 되어야하기 때문에)
                {
                    //한번 완성 빙고를 하게되면 더 이상 이걸 줄 필요는 없다.

                    if (CompleteShapeList.Contains(13))
                        break;

                    if (!CompleteShapeList.Contains(shapeIndex))
                    {
                        #region 10가'라인 부분
                        // Shape 3 has six variants, shape 0 has four, and every other shape has
                        // one.
                        int variantCount = 1;
                        switch (shapeIndex)
                        {
                            case 3:
                                variantCount = 6;
                                break;

                            case 0:
                                variantCount = 4;
                                break;
                        }
                        for (int refMarkIndex = 0; refMarkIndex < variantCount; refMarkIndex++)
                        {
                            #region 빙고 체크
                            // Mask is indexed [x, y] with x 0..3 and y 0..4, matching numPnlArr.
                            bool[,] refArr = refMark.GetRefMark(shapeIndex, refMarkIndex);
                            //체킹 칸 container
                            List<Point> checkBlank = new List<Point>();
                            //체크 보기.. 
                            for (int x = 0; x < 4; x++)
                                for (int y = 0; y < 5; y++)
                                {
                                    if (refArr[x, y])//체크해야할 부분일때
                                    {
                                        if (!numPnlArr[x, y].IsChecked)//체크가 안되어 있을 때
                                            checkBlank.Add(new Point(x, y));//체크 공간
                                    }
                                }

                            // Packs shape and variant into one key, and key % 100 recovers the
                            // shape; e.g. shape 3 variant 2 gives 203.
                            int completeShape = shapeIndex + refMarkIndex * 100;

                            if (checkBlank.Count == 0 && loop == 0)//체크할 것이 없을 경우
                            {
                                // Payment requires this exact variant to be in dicPreShape, so its
                                // one-short state must have been recorded by an earlier call.
                                if (!CompleteShapeList.Contains(shapeIndex) && dicPreShape.ContainsKey(completeShape))//이전에 완빙이 안된 모양에 대하여               
                                {
                                    // Clears pre markers for every recorded variant of this shape,
                                    // not only the completed one; the dicPreShape entries
                                    // themselves stay.
                                    foreach (int key in dicPreShape.Keys)
                                    {                                        
                                        if (key % 100 == shapeIndex)
                                        {
                                            numPnlArr[dicPreShape[key].X, dicPreShape[key].Y].PreShapeList.Remove(key);
                                            miniBoardPnl.EraseBox(shapeIndex, dicPreShape[key]);
                                        }
                                    }
                                    ModifiedCompleteShapeList.Add(completeShape);

                                    CompleteShapeList.Add(shapeIndex);
                                    miniBoardPnl.MarkShape(shapeIndex);
                                    // Each shape pays once: it joins CompleteShapeList and the
                                    // break ends the variant loop, so no further variants of it
                                    // are checked.
                                    Profit += Precio[shapeIndex] * bet;

                                    break;
                                }
                            }
                            else if (checkBlank.Count == 1 && loop == 1)//체크할 곳이 하나일 경우
                            {
                                //체크 안되어 있을 때
                                if (!dicPreShape.ContainsKey(completeShape))//adding....... 아직 완빙처리가 안되었을 경우만..
                                {
                                    // Each variant is recorded only the first time it is found one
                                    // cell short. Only variant 0 of shape 13 yields key 13. A
                                    // one-short run clears the cell's other pre shapes, erases all
                                    // fourteen mini board boxes there and forgets every earlier
                                    // pre entry.
                                    if (completeShape == 13)//런빙고
                                    {
                                        numPnlArr[checkBlank[0].X, checkBlank[0].Y].PreShapeList.RemoveAll(s => s != 13);
                                        numPnlArr[checkBlank[0].X, checkBlank[0].Y].IsPreBingo = true;
                                        PreBingoNumber = numPnlArr[checkBlank[0].X, checkBlank[0].Y].Number;
                                        for (int i = 0; i < 14; i++)
                                            miniBoardPnl.EraseBox(i, checkBlank[0]);
                                        dicPreShape = new Dictionary<int, Point>();
                                    }
                                    //박스 모양 표시하기
                                    numPnlArr[checkBlank[0].X, checkBlank[0].Y].PreShapeList.Add(completeShape);
                                    // Shapes above 3 flag both the cell and this checker as having
                                    // an extra shape.
                                    if (shapeIndex > 3)
                                    {
                                        numPnlArr[checkBlank[0].X, checkBlank[0].Y].HasExtraShape = true;
                                        HasExtraShape = true;
                                    }
                                    numPnlArr[checkBlank[0].X, checkBlank[0].Y].IsPreChecked = true;
                                    numPnlArr[checkBlank[0].X, checkBlank[0].Y].IsSum = false;

                                    // The cell gets the star only when the mini board's selected
                                    // shape matches and no star has been placed yet.
                                    if (miniBoardPnl.SelectedShape == shapeIndex && !miniBoardPnl.HasStar)
                                        numPnlArr[checkBlank[0].X, checkBlank[0].Y].IsStarShape = true;

                                    //라인 체크                                
                                    if (shapeIndex == 0)
                                        SetCountLine(boardNumber, checkBlank[0]);

                                    miniBoardPnl.MarkBox(shapeIndex, checkBlank[0]);


                                    dicPreShape.Add(completeShape, checkBlank[0]);
                                }
                                // The run has a single variant, so this only leaves the loop.
                                if (completeShape == 13)//런 일때는 할 필요가 없음 뻬기
                                    break;
                            }
                            #endregion
                        }
                        // While a run entry is held, each pass stops after shape 13, so lower
                        // shapes are neither paid nor newly recorded. The callback fires once per
                        // recorded run because PreBingoNumber is reset to -1 after it.
                        if (dicPreShape.ContainsKey(13))//pre모양들에 런모양이 추가되어 있으면,                     
                        {
                            if (PreBingoNumber == -1)
                                break;
                            CheckPreBingo(PreBingoNumber, Profit);
                            PreBingoNumber = -1;
                            break;
                        }
                        #endregion
                    }
                }
        }
        #endregion
    }
}
