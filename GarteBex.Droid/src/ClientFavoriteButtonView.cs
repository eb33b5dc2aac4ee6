/*
 * Android view that shows a Material button for a client's favorite state, using its own view
 * model and ReactiveUI bindings. The button text follows the view model's ButtonText. The icon
 * switches between filled and outlined heart drawables as Client.IsFavorite changes. A click runs
 * the Toggle command.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using Google.Android.Material.Button;
using ReactiveUI;
using GarteBex.Mobile;

namespace GarteBex.Droid
{
    public class ClientFavoriteButtonView : LinearLayout, IViewFor<ClientFavoriteButtonViewModel>, IReactiveObject
    {
        Context context;
        
        public ClientFavoriteButtonViewModel ViewModel { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// ReactiveUI sets the view model through this untyped property; assigning a value of
        /// another type throws on the cast.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (ClientFavoriteButtonViewModel)value; }
        }
        
        MaterialButton FavoriteButton { get; set; }

        public ClientFavoriteButtonView(Context context) : base(context)
        {
            Initialize(context);
        }

        public ClientFavoriteButtonView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public ClientFavoriteButtonView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        /// <summary>
        /// All three constructors call this, so every inflation path ends up with the same view
        /// model and bindings.
        /// </summary>
        void Initialize(Context context)
        {
            this.context = context;
            
            ViewModel = new ClientFavoriteButtonViewModel();
            
            Inflate(context, Resource.Layout.ClientFavoriteButtonView, this);
            // This must come after Inflate, because it fills FavoriteButton from the inflated
            // layout, and the bindings below use that button.
            this.WireUpControls();

            this.OneWayBind(ViewModel, vm => vm.ButtonText, v => v.FavoriteButton.Text);
            // While Client is null no value arrives, so the icon keeps whatever the layout set.
            this.WhenAnyValue(v => v.ViewModel.Client.IsFavorite)
                .Select(f => f ? Resource.Drawable.IcHeartFilled24dp : Resource.Drawable.IcHeart24dp)
                .Subscribe(d =>
                {
                    FavoriteButton.SetIconResource(d);
                });

            this.BindCommand(ViewModel, vm => vm.Toggle, v => v.FavoriteButton);
            
        }
            
        /// <summary>
        /// These raisers satisfy IReactiveObject so ReactiveUI can send change notifications for
        /// this view.
        /// </summary>
        public void RaisePropertyChanging(System.ComponentModel.PropertyChangingEventArgs args)
        {
            PropertyChanging?.Invoke(this, args);
        }
        public void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
