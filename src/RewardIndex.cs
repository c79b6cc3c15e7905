/*
 * Holds inspector-set labels, an icon and integer ids for one reward entry. Its Start and Update
 * are empty, so it has no behavior of its own.
 */
using UnityEngine;

public class RewardIndex : MonoBehaviour
{
    [SerializeField]
    public UILabel getCountLabel;

    [SerializeField]
    public UILabel getRankLabel;

    [SerializeField]
    public UILabel itemNameLabel;

    [SerializeField]
    public UISprite icon;

    [SerializeField]
    public int id;

    [SerializeField]
    public int presentType;

    [SerializeField]
    public int presentId;

    [SerializeField]
    public int elementVolume;

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
