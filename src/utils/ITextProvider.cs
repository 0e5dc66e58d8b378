namespace DorveRix.ZaldaTor.Utils
{
    public interface ITextProvider
    {
        string GetText(string key);

        string GetText(string key, string replacement);

        string GetText(string key, string[] replacements);

        void SetLanguage(Controller.Program.Language language);
    }
}
