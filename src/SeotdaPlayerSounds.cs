using UnityEngine;

/// <summary>
/// Ajouté sur chaque joueur. Au démarrage de la partie, des sons sont déterminés aléatoirement pour chaque action que le joueur peut faire.
/// Ainsi, pour un même joueur, il y a toujours le même son pour les actions.
/// </summary>
public class SeotdaPlayerSounds : MonoBehaviour
{
    public bool canMakeSounds = false;
    public AudioSource audioBet;
    public AudioSource audioGiveUp;
    public AudioSource audioFollow;
    public AudioSource audioOutbid;
    public AudioSource audioEliminate;
    public AudioSource audioWinCoins;
}
