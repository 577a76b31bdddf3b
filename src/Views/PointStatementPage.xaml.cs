/*
 * MAUI content page whose constructor only loads its XAML-declared layout.
 */
using System.Reactive.Linq;
using Microsoft.Maui.Controls;
using ReactiveUI;
using System.Reactive;

namespace DormeDex.Views;

public partial class PointStatementPage : ContentPage
{
	public PointStatementPage()
	{
		InitializeComponent();
	}
}
