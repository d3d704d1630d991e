/*
 * Keeps a currency total that Give raises or lowers, clamping it between zero and the cap set by
 * SetMax.
 */
using UnityEngine;

[System.Serializable]
public class CurrencyClass
{
	private int amount;
	private int max;

    public void Give(int v, int wealthlevel)
    {
		// The wealth bonus uses integer division: v=100 with wealthlevel=120 gives 120/50=2, so v
		// becomes 102, while a wealthlevel under 50 adds nothing.
		v += (v * (wealthlevel / 50) / 100);
        amount += v;
        if (amount > max) { amount = max; }
        if (amount < 0) { amount = 0; }
    }

    public void SetMax(int v)
    {
        max = v;
    }

    public int Count()
    {
        return amount;
    }
}
