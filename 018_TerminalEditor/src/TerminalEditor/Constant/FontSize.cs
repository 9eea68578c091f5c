namespace TerminalEditor.Constant
{
    /// <summary>
    /// Costanti per definizione delle dimensioni di testo nel terminale
    /// </summary>
    public class FontSize
    {
        // dimensioni font 
        public const float NORMALSIZE = 24;
        public const float BIGSIZE = 48;

        // dimensione cella di un display
        // sono riportati sia le costanti in virgola mobile che quelle intere        
        public const float BASEHEIGHT = 25.0F;
        public const float BASEWIDTH = 19.0F;
        public const int HCELL = 25;
        public const int WCELL = 19;

    }
}
