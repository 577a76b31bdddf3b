/*
 * Shows a photo contest with up to three photo slots, whose visibility, labels, delete and replace
 * controls and images are bound to view model properties only while the page is active. Each
 * replace button opens a MediaOptionPopup tagged with a slot key. The popup's static event hands
 * the picked image to BackCall, which matches the key to a slot. It then stores the image as a
 * displayable source and as base64 text, marks the slot edited, and swaps the slot into the
 * contest list. Joining and deleting are passed on to view model methods.
 */
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using ReactiveUI;
using ReactiveUI.Maui;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DormeDex.Models;
using DormeDex.ViewModels;
using Acr.UserDialogs;
using DormeDex.Resources.String;
using DynamicData;

namespace DormeDex.Views
{
    public partial class PromotionContestPage : ReactiveContentPage<PromotionContestViewModel>
    {

        /// <summary>
        /// The title is taken from the promotion's contestname. The view model is built from the
        /// same promotion plus the program code.
        /// </summary>
        public PromotionContestPage(EarnHistoryDatas selectedpromotion,String programCode)
        {
            InitializeComponent();
            pageTitle.Text = selectedpromotion.contestname;
            // The view model is assigned here, before activation, so every binding set up in
            // WhenActivated finds a non-null view model to bind against.
            this.ViewModel = new PromotionContestViewModel(selectedpromotion,programCode);

            this.WhenActivated(disposable =>
            {
                // This is a static event on MediaOptionPopup: the page takes picked photos only while
                // it is shown, so a page left earlier (with fewer slots) does not get them.
                MediaOptionPopup.mEventHandler += BackCall;
                // Detaching on deactivation matters because the event is static. Left attached, it
                // would keep this page alive and keep feeding it photos after the user has moved
                // on.
                Disposable.Create(() => MediaOptionPopup.mEventHandler -= BackCall).DisposeWith(disposable);
                this.OneWayBind(this.ViewModel, vm => vm.PhotoContestList, v => v.photoContestList.ItemsSource).DisposeWith(disposable);

                // Bind is two-way, so a change made on the control side is written back to the
                // view model property as well as shown from it.
                this.Bind(this.ViewModel, vm => vm.NotificationCount, v => v.notificationCount.Text).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.NotificationCountVisible, v => v.notificationCount.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ParticipateBtnVisible, v => v.participantBtn.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.SubmitBtnVisible, v => v.submitBtn.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.EditBtnVisible, v => v.editBtn.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.SubmittedMessage, v => v.Message.Text).DisposeWith(disposable);

                this.OneWayBind(this.ViewModel, vm => vm.EditBtnCommand, v => v.editBtn.Command).DisposeWith(disposable);
                this.OneWayBind(this.ViewModel, vm => vm.SubmitContestCommand, v => v.submitBtn.Command).DisposeWith(disposable);
                this.OneWayBind(this.ViewModel, vm => vm.BackRedirectCommand, v => v.Backbtn.Command).DisposeWith(disposable);
                this.OneWayBind(this.ViewModel, vm => vm.NotificationCommand, v => v.notification.Command).DisposeWith(disposable);
                this.OneWayBind(this.ViewModel, vm => vm.HelpSupportCommand, v => v.helpsupport.Command).DisposeWith(disposable);
                
                this.Bind(this.ViewModel, vm => vm.ContestData1Visible, v => v.photocontest1.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData1Imagelablename, v => v.photocontest1label.Text).DisposeWith(disposable);
                // The same label id becomes the ClassId of both the delete image and the replace
                // button. Delete1_Tapped reads it back and does nothing when it is empty.
                this.Bind(this.ViewModel, vm => vm.ContestData1Imagelableid, v => v.photocontest1labelid.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData1IsDeleteRequired, v => v.photocontest1labelid.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData1ContestPhoto, v => v.photocontest1Image.Source).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData1Imagelableid, v => v.replaceContest1Photo.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData1IsReplaceRequired, v => v.replaceContest1Photo.IsVisible).DisposeWith(disposable);

                this.Bind(this.ViewModel, vm => vm.ContestData2Visible, v => v.photocontest2.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2Imagelablename, v => v.photocontest2label.Text).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2Imagelableid, v => v.photocontest2labelid.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2IsDeleteRequired, v => v.photocontest2labelid.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2ContestPhoto, v => v.photocontest2Image.Source).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2Imagelableid, v => v.replaceContest2Photo.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData2IsReplaceRequired, v => v.replaceContest2Photo.IsVisible).DisposeWith(disposable);


                this.Bind(this.ViewModel, vm => vm.ContestData3Visible, v => v.photocontest3.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3Imagelablename, v => v.photocontest3label.Text).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3Imagelableid, v => v.photocontest3labelid.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3IsDeleteRequired, v => v.photocontest3labelid.IsVisible).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3ContestPhoto, v => v.photocontest3Image.Source).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3Imagelableid, v => v.replaceContest3Photo.ClassId).DisposeWith(disposable);
                this.Bind(this.ViewModel, vm => vm.ContestData3IsReplaceRequired, v => v.replaceContest3Photo.IsVisible).DisposeWith(disposable);


            });
        }
        /// <summary>
        /// Ignores a null image and any imagetype other than the three slot keys. For example,
        /// "Contest2" updates slot 2 and the list entry at index 1.
        /// </summary>
        private void BackCall(object send, Base64ImageSource a)
        {
            if (a is not null)
            {

                if (a.imagetype == "Contest1")
                {

                    // The factory opens a new MemoryStream over the same byte array each time the
                    // image source is read, so the picture can be loaded more than once.
                    this.ViewModel.ContestData1ContestPhoto = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.ContestData1Photo64 = a.base64Src;
                    // Setting contestphoto64 on the slot object itself is what lets
                    // participantBtn_Clicked count this slot as having a photo.
                    this.ViewModel.ContestData1.contestphoto64 = a.base64Src;
                    this.ViewModel.ContestData1.IsEdited = true;

                    // Slot 1 is tied to list index 0. This needs the list to already hold an entry
                    // there when a Contest1 image arrives.
                    PhotoContestDetail earnData1 = this.ViewModel.PhotoContestList[0];
                    // The entry is replaced rather than mutated in place, so that observers of the
                    // list see a change and refresh the item.
                    this.ViewModel.PhotoContestList.Replace(earnData1, this.ViewModel.ContestData1);
                }
                else if (a.imagetype == "Contest2")
                {

                    this.ViewModel.ContestData2ContestPhoto = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.ContestData2Photo64 = a.base64Src;
                    this.ViewModel.ContestData2.contestphoto64 = a.base64Src;
                    this.ViewModel.ContestData2.IsEdited = true;

                    // Slot 2 maps to index 1, so the list must hold at least two entries at this
                    // point.
                    PhotoContestDetail earnData1 = this.ViewModel.PhotoContestList[1];
                    this.ViewModel.PhotoContestList.Replace(earnData1, this.ViewModel.ContestData2);
                }
                else if (a.imagetype == "Contest3")
                {

                    this.ViewModel.ContestData3ContestPhoto = ImageSource.FromStream(() => new MemoryStream(a.SrcByte));
                    this.ViewModel.ContestData3Photo64 = a.base64Src;
                    this.ViewModel.ContestData3.contestphoto64 = a.base64Src;
                    this.ViewModel.ContestData3.IsEdited = true;

                    // Slot 3 maps to index 2, so the list must hold at least three entries at this
                    // point.
                    PhotoContestDetail earnData1 = this.ViewModel.PhotoContestList[2];
                    this.ViewModel.PhotoContestList.Replace(earnData1, this.ViewModel.ContestData3);
                }
            }

        }


        private void replaceContestPhoto_Clicked(object sender, EventArgs e)
        {
            // The popup key comes from the button's bound ClassId. BackCall only acts if that key
            // is one of the three slot keys.
            String docType = (sender as Button).ClassId;

            MediaOptionPopup popup = new MediaOptionPopup(docType);
            // The popup is shown on the application's main page rather than on this page, and its
            // result comes back only through the static event.
            Application.Current.MainPage.ShowPopup(popup);
        }
        private void replaceContest1Photo_Clicked(object sender, EventArgs e)
        {
            // These fixed keys are the exact strings BackCall compares against, so changing one
            // here requires the same change there.
            String docType = "Contest1";

            MediaOptionPopup popup = new MediaOptionPopup(docType);
            Application.Current.MainPage.ShowPopup(popup);
        }
        private void replaceContest2Photo_Clicked(object sender, EventArgs e)
        {
            String docType = "Contest2";

            MediaOptionPopup popup = new MediaOptionPopup(docType);
            Application.Current.MainPage.ShowPopup(popup);
        }
        private void replaceContest3Photo_Clicked(object sender, EventArgs e)
        {
            String docType = "Contest3";

            MediaOptionPopup popup = new MediaOptionPopup(docType);
            Application.Current.MainPage.ShowPopup(popup);
        }
        private void participantBtn_Clicked(object sender, EventArgs e)
        {
            // At least one entry must carry a picked photo before joining is allowed. Otherwise the
            // user gets an alert and the view model is not called.
            if (this.ViewModel.PhotoContestList.Where(p => p.contestphoto64 is not null).Any())
            {
                // A slot counts as filled as soon as BackCall has set its contestphoto64, even
                // before anything is submitted.
                this.ViewModel.ParticipatePhotoContest();
            }
            else
            {
                UserDialogs.Instance.Alert(AppResources.PhotoContestAlertMessage, "Alert", "Ok");
            }          
        }

        private void Delete1_Tapped(object sender, TappedEventArgs e)
        {
            // The ClassId carries the slot-1 label id. It is null or empty when no label id is
            // bound, and then the tap is ignored.
            String delete = (sender as Image).ClassId;
            if (string.IsNullOrEmpty(delete))
            {
                return;
            }
            else
            {
                // The delete request is assembled here: the flag is set, the image id is taken
                // from the slot-1 detail, and the label id from the bound view model property.
                PhotoContest1 photoContent = new PhotoContest1();
                photoContent.image1delete = true;
                photoContent.imageid1 = this.ViewModel.ContestData1.imageid;
                photoContent.imagelabelid1 = this.ViewModel.ContestData1Imagelableid;
                this.ViewModel.DeletePhotoContest1(photoContent);
            }
 
        }

        private void Delete_Tapped(object sender, TappedEventArgs e)
        {
            // Unlike the slot-1 handler, this one passes the ClassId through unchecked, so an
            // empty value reaches DeletePhotoContest as is.
            Image image = sender as Image;
            this.ViewModel.DeletePhotoContest(image.ClassId);                
        }

        private void CanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {

        }
    }
}
