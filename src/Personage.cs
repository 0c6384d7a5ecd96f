/*
 * Plain data holding a character name and a list of hotbar item strings.
 */
using System.Collections.Generic;
using UnityEngine;


public class Personage
{
    public string personageName;
    public List<string> hotbarItems = new List<string>();
}
