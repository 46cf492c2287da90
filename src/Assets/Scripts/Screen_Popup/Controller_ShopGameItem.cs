/*
 * Popup controller that adds only an explicit empty constructor.
 */
using System.Timers;
using UnityEngine;

public class Controller_ShopGameItem : Controller
{
    public Controller_ShopGameItem()
    { }
}
