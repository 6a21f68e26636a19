// Stand-in for the part of the Google Mobile Ads plug-in (GoogleMobileAds.Api) that src/ does not
// hold: a plain ad service that prints what is asked (banner shown or hidden, interstitial loaded and
// shown) and raises the events the game listens to. An interstitial that is shown closes by itself
// after two seconds of real time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public List<string> TestDevices { get; private set; }

        private AdRequest() { TestDevices = new List<string>(); }

        public class Builder
        {
            private readonly AdRequest _request = new AdRequest();

            /// <summary>
            /// The tag is ignored here, while the real builder records it in the request.
            /// </summary>
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }

            public Builder AddTestDevice(string deviceId)
            {
                _request.TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() { return _request; }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { Engine.Print("[anuncio] banner creado (" + adUnitId + ")"); }

        public void LoadAd(AdRequest request) { Engine.Print("[anuncio] banner pedido"); }
        public void Show() { Engine.Print("[anuncio] banner mostrado"); }
        public void Hide() { Engine.Print("[anuncio] banner oculto"); }
    }

    public class InterstitialAd
    {
        private bool _cargado;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            Engine.Print("[anuncio] intersticial cargado");
            _cargado = true;
            // Loading succeeds at once and OnAdLoaded fires inside this call, while the real
            // plug-in loads over the network and reports later.
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() { return _cargado; }

        public void Show()
        {
            if (!_cargado) return;
            _cargado = false;
            Engine.Print("[anuncio] intersticial mostrado");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            Engine.AfterRealTime(2f, () =>
            {
                Engine.Print("[anuncio] intersticial cerrado");
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }

        public void Destroy() { _cargado = false; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd s_instance = new RewardBasedVideoAd();
        private bool _cargado;

        public static RewardBasedVideoAd Instance { get { return s_instance; } }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Engine.Print("[anuncio] vídeo recompensa cargado");
            _cargado = true;
        }

        public bool IsLoaded() { return _cargado; }

        public void Show()
        {
            _cargado = false;
            Engine.Print("[anuncio] vídeo recompensa mostrado");
            // The reward of 1 fires as soon as Show is called, with no opening or closing events,
            // while the real ad rewards only after the video is watched.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Amount = 1 });
        }
    }
}
