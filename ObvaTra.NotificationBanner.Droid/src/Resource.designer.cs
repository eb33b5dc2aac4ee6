#pragma warning disable 1591

namespace ObvaTra.NotificationBanner.Droid {
	
	
	/// <summary>
	///  Written in the format of the Xamarin Resource Designer; the fields match Resources/layout and Resources/values.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Id {
			
			// aapt resource value: 0x7f020000
			public const int bannerFrameLayout = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int NotificationBannerCardView = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int NotificationBannerIconImageView = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int NotificationBannerInnerLinearLayout = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int NotificationBannerLabelsLinearLayout = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int NotificationBannerSeperatorView = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int NotificationBannerSubtitleTextView = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int NotificationBannerTitleTextview = 2130837511;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int banner = 2130903040;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f040000
			public const int BannerNotificationBottomAnimation = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int BannerNotificationTopAnimation = 2130968577;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
