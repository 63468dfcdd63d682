/*
 * Runs CardHelper.Getchance for every hand string against the board and keeps the two-row result
 * in OutData for Manager.oddsGraphics.
 */
using UnityEngine;
using System;
using chanceCalc;

public class OddsJob: ThreadedJob {

    public string[] hands;
    public string board;
    public double[,] OutData;

    public OddsJob(string[] hands, string board)
    {
        this.hands = hands;
        this.board = board;
    }

    protected override void ThreadFunction()
    {
        start = DateTime.Now;
        OutData = CardHelper.Getchance(hands, board);
    }
    protected override void OnFinished()
    {

    }
}
