/*
 * One reward entry: an item id and how many of it are given.
 */
using UnityEngine;

public class QuestReward {
    public int id;
    public int amount;

    public QuestReward()
    {
    }
    public QuestReward(int id, int amount)
    {
        this.id = id;
        this.amount = amount;
    }
}
