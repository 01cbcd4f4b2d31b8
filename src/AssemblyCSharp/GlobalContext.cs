namespace AssemblyCSharp
{
    public static class GlobalContext
    {
        public const string GAME_NAME = "Ludo King";
        public const string ANDROID_FLURRY_ID = "YOUR_FLURRY_API_KEY";
    }
}
