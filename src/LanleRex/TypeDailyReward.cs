/*
 * Names four daily reward kinds, numbered from zero in order, so COIN is 0.
 */
using UnityEngine;

namespace LanleRex
{
    public enum TypeDailyReward
    {
        COIN,
        GEM,
        CARD,
        CHEST,
        
    }
}
