/*
 * Holds references to the in-game manager and the team logo config.
 */
using UnityEngine;

public class GamingHouseView : MonoBehaviour
{
    public InGameManager Manager;
    public TeamLogoConfig LogoConfig;
}
