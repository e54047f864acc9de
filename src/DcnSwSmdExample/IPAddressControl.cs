using System.Net;
using System.Windows.Forms;

namespace DcnSwSmdExample
{
    // The IP address field of the form: a text box whose IPAddress is its parsed text. Parse throws
    // on an invalid text, such as an empty field.
    public class IPAddressControl : TextBox
    {
        public IPAddress IPAddress
        {
            get { return IPAddress.Parse(Text); }
        }
    }
}
