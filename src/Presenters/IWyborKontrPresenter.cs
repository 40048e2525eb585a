/*
 * Lets a caller obtain a contractor chosen by the user.
 */
using SelroTro.ObiektyDanych;

namespace ZbiorczeSkanowanieDostaw.Presenters
{
    public interface IWyborKontrPresenter
    {
        CLKontrahent ReturnContractor();
    }
}
