// Stand-in for the outside dialog helpers: DlgBox shows a form or a common dialog modally, owned by
// the active form when there is one, and MsgBox shows a message box the same way; each returns the
// DialogResult the user chose.
using System.Windows.Forms;

namespace CodeProject.Dialog
{
	public static class DlgBox
	{
		public static DialogResult ShowDialog(Form dialog)
		{
			Form owner = Form.ActiveForm;
			return owner != null && owner != dialog ? dialog.ShowDialog(owner) : dialog.ShowDialog();
		}

		public static DialogResult ShowDialog(CommonDialog dialog)
		{
			Form owner = Form.ActiveForm;
			return owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
		}
	}

	public static class MsgBox
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			Form owner = Form.ActiveForm;
			return owner != null ? MessageBox.Show(owner, text, caption, buttons, icon) : MessageBox.Show(text, caption, buttons, icon);
		}
	}
}
