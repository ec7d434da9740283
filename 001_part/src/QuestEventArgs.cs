/*
 * Event data for quest events: a quest id, an id and an amount.
 */
using System;

public class QuestEventArgs : EventArgs {
    public int questID;
    public int id;
    public int amount;

    public QuestEventArgs()
    {
    }
}
