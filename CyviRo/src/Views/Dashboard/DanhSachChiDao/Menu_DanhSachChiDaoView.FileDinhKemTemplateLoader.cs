/*
 * Builds, in code, the visual tree for one attached-file row: a three-column grid holding an icon,
 * a thin divider and an underlined file name. LoadDataTemplate needs parentValues set first,
 * because its resource and name lookups walk that array. Tapping the name runs a command taken
 * from the binding context of the element named "list", passing the row's own item.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
	public partial class Menu_DanhSachChiDaoView : ContentPage
	{
		private sealed partial class FileDinhKemTemplate
		{
			internal sealed class Loader
			{
				/// <summary>
				/// Searched by FindResource and FindReference; it must be non-null before
				/// LoadDataTemplate runs, or the foreach loops throw.
				/// </summary>
				internal object[] parentValues;

				internal Menu_DanhSachChiDaoView root;

				public Loader()
				{
				}

				internal object LoadDataTemplate()
				{
					Grid templatedRoot = new Grid();
					// Each generated row gets its own name scope, so names registered inside one
					// row stay separate from other rows.
					NameScope.SetNameScope(templatedRoot, new NameScope());
					templatedRoot.Margin = new Thickness(10.0, 0.0, 0.0, 0.0);
					// Column 0 is a fixed 30 units for the icon, column 1 sizes to the 1-unit
					// divider, and column 2 takes the remaining width for the file name.
					templatedRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
					templatedRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
					templatedRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

					Label iconLabel = new Label();
					iconLabel.Text = "attach_file";
					// A missing "MaterialIcons" or "ColorPrimary" key makes template loading throw
					// KeyNotFoundException.
					iconLabel.FontFamily = (OnPlatform<string>)FindResource("MaterialIcons");
					iconLabel.TextColor = (Color)FindResource("ColorPrimary");
					iconLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
					iconLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
					iconLabel.FontSize = 24.0;
					templatedRoot.Children.Add(iconLabel);

					BoxView divider = new BoxView();
					Grid.SetColumn(divider, 1);
					divider.WidthRequest = 1.0;
					divider.VerticalOptions = LayoutOptions.FillAndExpand;
					divider.BackgroundColor = Color.FromRgba(221, 221, 221, 255);
					templatedRoot.Children.Add(divider);

					Label fileNameLabel = new Label();
					Grid.SetColumn(fileNameLabel, 2);
					fileNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
					fileNameLabel.Style = (Style)FindResource("LabelNormal");
					fileNameLabel.TextDecorations = TextDecorations.Underline;
					fileNameLabel.FontAttributes = FontAttributes.Italic;
					fileNameLabel.SetBinding(Label.TextProperty, new Binding("FileName"));

					TapGestureRecognizer tapGesture = new TapGestureRecognizer();
					// The element named "list" is looked up through the parents' name scopes;
					// FindReference returns null when no scope holds it.
					tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapTinDinhKiem", source: FindReference("list")));
					// Path "." passes the row's item itself, the same object whose FileName is
					// shown.
					tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
					fileNameLabel.GestureRecognizers.Add(tapGesture);
					templatedRoot.Children.Add(fileNameLabel);

					return templatedRoot;
				}

				private object FindResource(string key)
				{
					foreach (object parent in parentValues)
					{
						// Parents are searched in parentValues order, so the first one holding the
						// key wins.
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
						{
							return value;
						}
					}
					// Application-wide resources are used only after every parent misses.
					if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					{
						return appValue;
					}
					throw new KeyNotFoundException("StaticResource not found for key " + key);
				}

				private object FindReference(string name)
				{
					foreach (object parent in parentValues)
					{
						if (parent is BindableObject bindable)
						{
							INameScope scope = NameScope.GetNameScope(bindable);
							// Parents with no name scope give null here and are skipped.
							object value = scope?.FindByName(name);
							if (value != null)
							{
								return value;
							}
						}
					}
					// A miss yields null instead of throwing, unlike FindResource.
					return null;
				}
			}
		}
	}
}
