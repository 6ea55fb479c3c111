/*
 * Picks a random unit card each time the object is enabled and shows its stone icon on sprite;
 * type chooses the pool and whether cards are granted.
 */
using UnityEngine;

public class GiftCard : MonoBehaviour
{
    int randomcard;
    public UISprite sprite;
    public int type;
    string[] nameIconUpgrade = new string[33] { "stone_3003", "stone_3002", "stone_3001", "stone_3004", "stone_3005", "stone_farmer", "stone_hobbit", "stone_pikeman", "stone_thesacred", "stone_elf1", "stone_elf2", "stone_elf3", "stone_elf4", "stone_soldier1", "stone_soldier2", "stone_soldier3", "stone_knight", "stone_mage1", "stone_mage3", "stone_mage2", "stone_wizard", "stone_musketeer", "stone_bombSoldier", "stone_paladin", "stone_summoner", "stone_wolf", "stone_redhood", "stone_necromancer", "stone_bucktooth", "stone_blackbird", "stone_redbird", "stone_yellowbird", "stone_blastman" };
    /// <summary>
    /// Same 33 names in another order: positions 0 to 17 are the pool for type 1, and positions 18
    /// to 32 are the pool for type 2.
    /// </summary>
    string[] nameIconUpgrade1 = new string[33] { "stone_farmer", "stone_hobbit", "stone_pikeman", "stone_elf1", "stone_elf2", "stone_elf3", "stone_soldier1", "stone_soldier2", "stone_soldier3", "stone_mage1", "stone_mage3", "stone_mage2", "stone_musketeer", "stone_wolf", "stone_redhood", "stone_blackbird", "stone_redbird", "stone_blastman", "stone_3003", "stone_3002", "stone_3001", "stone_3004", "stone_3005", "stone_thesacred", "stone_elf4", "stone_knight", "stone_wizard", "stone_bombSoldier", "stone_paladin", "stone_summoner", "stone_necromancer", "stone_bucktooth", "stone_yellowbird" };
    /// <summary>
    /// Maps a position in nameIconUpgrade1 to the matching position in nameIconUpgrade, which is
    /// the index into GameManager.numberCardUnit; e.g. position 0, stone_farmer, maps to 5.
    /// </summary>
    int[] idcard = new int[33] { 5, 6, 7, 9, 10, 11, 13, 14, 15, 17, 18, 19, 21, 25, 26, 29, 30, 32, 0, 1, 2, 3, 4, 8, 12, 16, 20, 22, 23, 24, 27, 28, 31 };
    private void OnEnable()
    {
        // Type 0 only records the pick in GameManager.GiftCard, while types 1 and 2 add two cards
        // directly.
        if (type == 0)
        {
            // The integer form of Random.Range excludes its upper bound, so this picks 0 to 32.
            randomcard = Random.Range(0, 33);
            GameManager.GiftCard = randomcard;
            sprite.spriteName = nameIconUpgrade[randomcard];
        }
        else if (type == 1)
        {
            randomcard = Random.Range(0, 18);
            sprite.spriteName = nameIconUpgrade1[randomcard];
            GameManager.numberCardUnit[idcard[randomcard]] += 2;
        }
        else if (type == 2) {
            randomcard = Random.Range(18, 33);
            sprite.spriteName = nameIconUpgrade1[randomcard];
            GameManager.numberCardUnit[idcard[randomcard]] += 2;
        }
    }

}
