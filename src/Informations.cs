/*
 * Flips seven pairs of info objects, such as HP, damage and coin, between their value and
 * description objects when ToogleDesc is called, presumably from a button. Each object is flipped
 * by itself, so a pair swaps only if exactly one of its two objects was active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Informations : MonoBehaviour
{

    public GameObject monsterHP;
    public GameObject monsterHPDesc;

    public GameObject monsterDamage;
    public GameObject monsterDamageDesc;

    public GameObject monsterCoin;
    public GameObject monsterCoinDesc;

    public GameObject monsterSpeed;
    public GameObject monsterSpeeDesc;

    public GameObject physicalDefense;
    public GameObject physicalDefenseDesc;

    public GameObject magicalDefense;
    public GameObject magicalDefenseDesc;

    public GameObject additionalInfo;
    public GameObject additionalInfoDesc;

    /// <summary>
    /// Each SetActive takes the negation of that object's own activeSelf. A second call returns
    /// everything to where it started. If both objects in a pair start active, both end inactive.
    /// </summary>
    public void ToogleDesc()
    {
        monsterHP.SetActive(!monsterHP.activeSelf);
        monsterHPDesc.SetActive(!monsterHPDesc.activeSelf);

        monsterDamage.SetActive(!monsterDamage.activeSelf);
        monsterDamageDesc.SetActive(!monsterDamageDesc.activeSelf);

        monsterCoin.SetActive(!monsterCoin.activeSelf);
        monsterCoinDesc.SetActive(!monsterCoinDesc.activeSelf);

        monsterSpeed.SetActive(!monsterSpeed.activeSelf);
        monsterSpeeDesc.SetActive(!monsterSpeeDesc.activeSelf);

        physicalDefense.SetActive(!physicalDefense.activeSelf);
        physicalDefenseDesc.SetActive(!physicalDefenseDesc.activeSelf);

        magicalDefense.SetActive(!magicalDefense.activeSelf);
        magicalDefenseDesc.SetActive(!magicalDefenseDesc.activeSelf);

        additionalInfo.SetActive(!additionalInfo.activeSelf);
        additionalInfoDesc.SetActive(!additionalInfoDesc.activeSelf);
    }
}
