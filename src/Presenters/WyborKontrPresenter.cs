using SelroTro.Kontrahenci;
using SelroTro.ObiektyDanych;

namespace ZbiorczeSkanowanieDostaw.Presenters
{
    /// <summary>
    /// Lets the user pick a contractor from a modal dialog.
    /// </summary>
    public class WyborKontrPresenter : IWyborKontrPresenter
    {
        private FmWyborKontr _form;
        public WyborKontrPresenter()
        {

        }

        public CLKontrahent ReturnContractor()
        {
            // A new dialog is created on every call; the result is read after it closes, however
            // it was closed, and the dialog is disposed then.
            using (_form = new FmWyborKontr(0))
            {
                _form.ShowDialog();
                return _form.ZwrocWybranegoKontrahentaCalosc();
            }
        }
    }
}
