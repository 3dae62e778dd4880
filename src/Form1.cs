/*
 * A window whose only set-up is giving its title bar the caption PICbootloader.
 */
using System.Windows.Forms;

namespace PICbootloader
{
	internal class Form1 : Form
	{
		internal Form1()
		{
			Text = "PICbootloader";
		}
	}
}
