using System.Collections.Generic;

public class GunsParams
{
    public string key;
    public int maxAmmoCount;
    public float reloadDuration;
    public int clipSize;
    public float shootDistance;
    public int hudAmmoBuyCount;
    public int ammoPickUpCount;
    public List<int> boosterUpgradeCount;
}
