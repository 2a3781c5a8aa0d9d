using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using App.MessageDialog;
using Xunit;

namespace HIDDevice.Tests
{
	public class DialogTests
	{
		static T Field<T>(object owner, string name)
		{
			// This reads a field by name whether it is public or not.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		[Fact]
		public void MessageBoxFormClosesOnOk()
		{
			MessageBoxForm form = new MessageBoxForm();
			form.Show();
			Assert.True(form.Visible);

			// Clicking Ok disposes the form, not merely hides it.
			Field<Button>(form, "button1").PerformClick();

			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void MessageBoxPanelPaintsItsGradient()
		{
			using (MessageBoxForm form = new MessageBoxForm())
			{
				form.MessageBoxGradientBegin = Color.Red;
				form.MessageBoxGradientEnd = Color.Blue;
				Control panel = Field<Control>(form, "panel1");
				// With the children cleared, the pixels come from the panel's own painting.
				panel.Controls.Clear();
				using (Bitmap bitmap = new Bitmap(panel.Width, panel.Height))
				{
					panel.DrawToBitmap(bitmap, new Rectangle(0, 0, panel.Width, panel.Height));
					// The samples sit one pixel in from each side: the left one should be near the
					// begin colour and the right one near the end colour.
					Color left = bitmap.GetPixel(1, panel.Height / 2);
					Color right = bitmap.GetPixel(panel.Width - 2, panel.Height / 2);
					Assert.True(left.R > 200 && left.B < 50, left.ToString());
					Assert.True(right.B > 200 && right.R < 50, right.ToString());
				}
			}
		}

		[Fact]
		public void LoadingFormOpens()
		{
			using (LoadingForm form = new LoadingForm())
			{
				form.Show();
				Assert.True(form.Visible);
				// The form opens with its bar already at 65.
				Assert.Equal(65, form.progressBar1.Value);
			}
		}
	}
}
