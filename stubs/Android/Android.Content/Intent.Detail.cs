// Stand-in for the Android platform: the edit action and the MIME type of an intent (the job detail's add to calendar).
namespace Android.Content
{
    public partial class Intent
    {
        public const string ActionEdit = "android.intent.action.EDIT";

        public string Type { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }
    }
}
