/*
 * Declares the puzzle difficulty levels and the Infinite and Progression game modes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using ChartboostSDK;

namespace Secret
{
    public enum Difficulty { Easy, Medium, High }
    public enum GameMode { Infinite, Progression }
}
