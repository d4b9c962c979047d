/*
 * Holds one tower level row as plain settable level, health and upgrade-experience values; the
 * parameterless constructor leaves all three at 0.
 */
using UnityEngine;
public class TowerData
{
    private int level;
    private int health;
    private int expUpgrade;

    public TowerData() { }
    
    public TowerData(int level, int health, int expUpgrade)
    {
        Level = level;
        Health = health;
        ExpUpgrade = expUpgrade;
    }

    public int Level
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }

    public int Health
    {
        get
        {
            return health;
        }

        set
        {
            health = value;
        }
    }

    public int ExpUpgrade
    {
        get
        {
            return expUpgrade;
        }

        set
        {
            expUpgrade = value;
        }
    }

    public override string ToString()
    {
        // Joins the values with hyphens, e.g. level 3, health 500 and expUpgrade 120 give
        // "3-500-120".
        return level + "-" + health + "-" + expUpgrade;
    }
}
