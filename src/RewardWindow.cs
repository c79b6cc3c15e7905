/*
 * Empty MonoBehaviour component; it declares no fields or methods.
 */
using UnityEngine;
using JsonFx.Json;

public class RewardWindow : MonoBehaviour
{

}
