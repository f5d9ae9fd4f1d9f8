/*
 * Serializable holder for a list of Fruits entries kept under the flowerShopConfs field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FruitsShop
{
    [SerializeField]
    public List<Fruits> flowerShopConfs;

}
