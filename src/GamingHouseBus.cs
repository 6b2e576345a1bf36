/*
 * On start, shows the team symbol on the bus: the symbol index stored in TeamInfo record 0 picks a
 * sprite from LogoConfig.Symbol.
 */
using UnityEngine;

public class GamingHouseBus : GamingHouseCar
{
    public TeamLogoConfig LogoConfig;
    public SpriteRenderer Logo;

    private void Start()
    {
        Logo.sprite = LogoConfig.Symbol[Store.Global.Get<TeamInfo>(0).Symbol];
    }
}
