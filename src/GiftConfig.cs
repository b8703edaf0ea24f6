/*
 * Holds six integer settings with default values; the class is serializable so the values can be
 * stored and edited as data.
 */
using System;

[Serializable]
public class GiftConfig
{
    public int oneTimeFreeGiftAmount = 80;
    public int videoGiftAmount = 25;
    public int periodicFreeGiftAmount = 25;
    public int oneTimeFreeGiftThreshold = 3;
    public int periodicFreeGiftThreshold = 6;
    public int randomCharacterPurchaseThreshold = 25;
}
