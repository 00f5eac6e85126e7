// A plain stand-in for the maker's updater (Updater.exe, which talks to the maker's update
// server); it is not rebuilt. The launcher starts it with "-check" from its own folder: this one
// only tells the user that no update service is available here, then exits.
using System.Windows.Forms;

namespace Updater
{
    internal static class Program
    {
        private static void Main()
        {
            MessageBox.Show("이 환경에서는 업데이트 서비스를 사용할 수 없습니다.", "알림");
        }
    }
}
