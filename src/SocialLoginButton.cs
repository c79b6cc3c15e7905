/*
 * Each frame, sets the Facebook label from localization key "343" in the button category.
 */
using UnityEngine;

/*
 SNS選択ボタンの管理
 */
public class SocialLoginButton : MonoBehaviour
{
    public GameObject facebookActive;
    public UILabel facebookLabel;

    void Start()
    {
        
    }

    void Update()
    {
        facebookLabel.text=LocalizationCustom.Get("343"
            ,LocalizationCustom.LocalizeType.Button);
    }
}
