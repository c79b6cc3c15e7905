/*
 * Holds the icon, frame, check, filter and description of one login bonus cell, which LoginBonus
 * clones and sets.
 */
using UnityEngine;

//ログインボーナスの1マス分
public class LoginBonusBase : MonoBehaviour
{
    [SerializeField]
    public UISprite icon;

    [SerializeField]
    public UISprite frame;

    [SerializeField]
    public UISprite check;

    [SerializeField]
    public UISprite filter;

    [SerializeField]
    public UILabel desLabel;
}
