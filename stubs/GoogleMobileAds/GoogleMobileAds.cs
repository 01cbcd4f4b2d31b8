// Stand-in for the Google Mobile Ads plug-in (AdMob): banners, billboards, native ads and
// interstitials that "load" at once, raise the callbacks the game registers and print what
// a user would see when an ad is shown.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface IAdClient { }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }
    public enum Gender { Unknown, Male, Female }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize SmartBanner = new AdSize(0, 0);
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

    public class AdRequest
    {
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddTestDevice(string deviceId) { return this; }
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return request; }
        }
    }

    /// <summary>An ad placed on screen: shown or hidden, printed when it appears.</summary>
    public abstract class ViewAd
    {
        readonly string kind;
        bool visible, loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected ViewAd(string kind) { this.kind = kind; visible = true; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public void Show()
        {
            if (loaded && !visible) Console.WriteLine("[ad] " + kind + " shown");
            visible = true;
        }
        public void Hide() { visible = false; }
        public void Destroy() { visible = false; loaded = false; }
    }

    public class BannerView : ViewAd
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : this(adUnitId, adSize, position, false) { }
        public BannerView(string adUnitId, AdSize adSize, AdPosition position, bool billboard) : base(billboard || adSize == AdSize.MediumRectangle ? "billboard" : "banner") { }
    }

    public class NativeExpressAdView : ViewAd
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base("native ad") { }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() { return loaded; }
        public void Destroy() { loaded = false; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
