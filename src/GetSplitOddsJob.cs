/*
 * Wraps one split-odds calculation as a job: the constructor stores the hand, board, dead cards
 * and player count, and ThreadFunction passes them to CardHelper.getOdds for
 * Manager.SplitOddsThread to read back.
 */
using UnityEngine;
using System;
using chanceCalc;

public class GetSplitOddsJob : ThreadedJob {

     DateTime startTime =DateTime.Now;
     string hand = string.Empty;
     string board = string.Empty;
     string dead = string.Empty;
     int playerCount;

    public double[] outputValue;
    public double playerwins;

    

    public GetSplitOddsJob(string hand, string board, string dead, int playerCount)
    {
        this.hand = hand;
        this.board = board;
        this.dead = dead;
        this.playerCount = playerCount;

    }

    protected override void ThreadFunction()
    {
        startTime = DateTime.Now;
        // The result field is emptied before the call, so a value from an earlier run is not kept
        // while the calculation runs.
        outputValue = new double[0];

        double d = 0;

        // getOdds returns the per-entry odds and writes the player's win value into d through ref.
        outputValue = CardHelper.getOdds(hand, board, dead, playerCount, ref d);


        playerwins = d;
    }
    protected override void OnFinished()
    {

    }
}
