/*
 * Designer view model for a user-defined control. Assigning CustomControlViewModel starts loading
 * its preview image through the injected bitmap wrapper, copies this field's control properties
 * into the custom control, and then notifies bindings. The preview image is null when the control
 * has no preview address or when loading, downloading or decoding fails, and
 * PreviewImageErrorCaption supplies the caption text for that case. Validation and the filter key
 * are always empty, and the value-related overrides do nothing.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Helpers;
using Microsoft.Practices.Prism.PubSubEvents;
using Media = System.Windows.Media;
using TalraLio.Client.Forms.Properties;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    /// <summary>
    /// A user-defined form field.
    /// </summary>
    public partial class CustomControlDesignerViewModel : FormFieldDesignerViewModelBase<object>
    {
        private readonly IBitmapImageWrapper _bitmapImageWrapper;
        public CustomControlDesignerViewModel(IDataProvider dataProvider, IEventAggregator eventAggregator, IBitmapImageWrapper bitmapImageWrapper)
            : base(dataProvider, eventAggregator)
        {
            if (bitmapImageWrapper == null) throw new ArgumentNullException("bitmapImageWrapper");
            _bitmapImageWrapper = bitmapImageWrapper;
        }

        private CustomControlViewModel _customControlViewModel;
        public CustomControlViewModel CustomControlViewModel
        {
            get { return _customControlViewModel; }
            // Order matters: the preview load and the property copy both read the new value, and
            // bindings are notified only after both have run.
            set
            {
                _customControlViewModel = value;
                LoadPreviewImage();
                UpdateCustomControlProperties();
                OnPropertyChanged("CustomControlViewModel");
            }
        }

        private Media::Imaging.BitmapImage _previewImage;
        public Media::Imaging.BitmapImage PreviewImage
        {
            get => _previewImage;
            set
            {
                _previewImage = value;
                OnPropertyChanged("PreviewImage");
            }
        }

        public Guid CustomControlId { get; set; }

        public string PreviewImageErrorCaption
        {
            get
            {
                return Resources.InvalidPreviewImageCaption;
            }
        }

        public override string GetKeyForFilter()
        {
            return string.Empty;
        }

        public override string Validate(string propertyName)
        {
            return string.Empty;
        }

        public void ReloadFieldSettingsFromCustomControl()
        {
            // Re-reads the custom control's own settings, so CustomControlViewModel must already
            // be assigned.
            CustomControlViewModel.Initialise();
        }

        private void LoadPreviewImage()
        {
            try
            {
                // Shows whatever image the wrapper already holds until the new source completes or
                // fails.
                PreviewImage = _bitmapImageWrapper.Image;
                // setup event handlers
                _bitmapImageWrapper.Changed += (s, e) => OnPropertyChanged("PreviewImage");
                // A completed download replaces the image and a download or decode failure clears
                // it to null, while Changed only re-raises the notification for the same image
                // object.
                _bitmapImageWrapper.DownloadCompleted += (s, e) => PreviewImage = _bitmapImageWrapper.Image;
                _bitmapImageWrapper.DownloadFailed += (s, e) => SetInvalidPreviewImage();
                _bitmapImageWrapper.DecodeFailed += (s, e) => SetInvalidPreviewImage();
                // Keeps the source pixel format and ignores embedded colour profiles; a null
                // address string makes the Uri constructor throw ArgumentNullException, handled
                // below.
                _bitmapImageWrapper.SetImageSource(new Uri(CustomControlViewModel.PreviewImage), Media.Imaging.BitmapCreateOptions.PreservePixelFormat | Media.Imaging.BitmapCreateOptions.IgnoreColorProfile, (Media.Imaging.BitmapCacheOption.None));
            }
            catch (ArgumentNullException)
            {
                // If the uri is null, we've decided to not try and parse it after all. It's just better for it to remain null this way.
                PreviewImage = null;
            }
            catch (Exception)
            {
                // Any other failure, such as a malformed address raising UriFormatException, also
                // leaves no preview image.
                SetInvalidPreviewImage();
            }
        }

        private void SetInvalidPreviewImage()
        {
            PreviewImage = null;
        }

        /// <summary>
        /// Copies each inherited ControlProperties entry into the custom control's dictionary,
        /// overwriting matching keys and adding missing ones; for example, a local value "2"
        /// replaces the control's "1" under the same key.
        /// </summary>
        private void UpdateCustomControlProperties()
        {
            foreach (var controlProperty in ControlProperties)
            {
                if (CustomControlViewModel.ControlProperties.ContainsKey(controlProperty.Key))
                {
                    CustomControlViewModel.ControlProperties[controlProperty.Key] = controlProperty.Value;
                }
                else
                {
                    CustomControlViewModel.ControlProperties.Add(controlProperty.Key, controlProperty.Value);
                }

                // The entry keyed CustomControlFields also rebuilds the custom control's fields
                // from its JSON value.
                if (controlProperty.Key == CustomControlProperties.CustomControlFields)
                {
                    CustomControlViewModel.SetFieldsFromJson(controlProperty.Value);
                }
            }

        }

        public override void AcceptPendingChanges(){}
        public override void Clear(){}
        public override void LoadFieldData(){}
        public override void SetDefaultIfNecessary(bool forceUpdate = false){}
    }

}
