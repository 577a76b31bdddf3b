/*
 * Backs a screen where a user joins a photo contest with up to three labelled photo slots.
 * SetUIComponents fetches the contest detail from App.promotionsService and builds one
 * PhotoContestDetail per slot into both ContestList and PhotoContestList. It also copies each
 * slot's fields into the flat ContestData1..3 properties and sets which of the participate, edit
 * and submit buttons show. The submit, upload and delete flows all end by calling SetUIComponents
 * again, so it is the one place that rebuilds screen state from the server. Upload and delete pick
 * the ReplaceContest1/2/3 endpoint from an entry's position in ContestList, so they depend on a
 * completed load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ReactiveUI;
using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Models.ServiceModel;
using DormeDex.Resources.String;
using DormeDex.Services;
using DormeDex.Views;
using CommunityToolkit.Maui.Views;

namespace DormeDex.ViewModels
{
   /// <summary>
   /// Each slot's state lives in three places: the PhotoContestDetail in the lists, the
   /// ContestDataN object, and the flat ContestDataN* properties. The flat ones are value copies
   /// taken when a slot is built or edited, so changing a flag on the object alone raises no change
   /// for them.
   /// </summary>
   public class PromotionContestViewModel : ReactiveObject
    {
        #region Properties
        public ReactiveCommand<Unit, Unit> BackRedirectCommand { get; }
        public ReactiveCommand<Unit, Unit> NotificationCommand { get; }
        public ReactiveCommand<Unit, Unit> HelpSupportCommand { get; }
        public ReactiveCommand<Unit, Unit> EditBtnCommand { get; }
        public ReactiveCommand<Unit, Unit> SubmitContestCommand { get; }
        /// <summary>
        /// Button visibility is written only by SetUIComponents, ExecuteEditContestCommand and
        /// ParticipatePhotoContest, and always ends in one of three layouts: participate alone,
        /// edit plus submit together, or none.
        /// </summary>
        private bool _editBtnVisible;
        public bool EditBtnVisible
        {
            get => _editBtnVisible;
            set => this.RaiseAndSetIfChanged(ref _editBtnVisible, value);
        }
        private bool _submitBtnVisible;
        public bool SubmitBtnVisible
        {
            get => _submitBtnVisible;
            set => this.RaiseAndSetIfChanged(ref _submitBtnVisible, value);
        }
        private bool _participateBtnVisible;
        public bool ParticipateBtnVisible
        {
            get => _participateBtnVisible;
            set => this.RaiseAndSetIfChanged(ref _participateBtnVisible, value);
        }
        /// <summary>
        /// Taken once as a string from AppConstants.NotificationCount in the constructor; nothing
        /// here refreshes it while the page is open.
        /// </summary>
        private string _notificationCount;
        public string NotificationCount
        {
            get => _notificationCount;
            set => this.RaiseAndSetIfChanged(ref _notificationCount, value);
        }
        private bool _notificationCountVisible;
        public bool NotificationCountVisible
        {
            get => _notificationCountVisible;
            set => this.RaiseAndSetIfChanged(ref _notificationCountVisible, value);
        }
        /// <summary>
        /// Holds the server's message only when the contest detail says the entry is submitted;
        /// otherwise each load sets it to an empty string.
        /// </summary>
        private string _submittedMessage;
        public string SubmittedMessage
        {
            get => _submittedMessage;
            set => this.RaiseAndSetIfChanged(ref _submittedMessage, value);
        }

        /// <summary>
        /// Replaced with a new collection on every load and on edit rather than cleared, so
        /// bindings see changes through this property's change notification. After a load its
        /// entries are the same instances as in ContestList.
        /// </summary>
        private ObservableCollection<PhotoContestDetail> _photoContestList;
        public ObservableCollection<PhotoContestDetail> PhotoContestList
        {
            get => _photoContestList;
            set => this.RaiseAndSetIfChanged(ref _photoContestList, value);
        }
        private ImageSource _contestPhoto2;
        public ImageSource ContestPhoto2
        {
            get => _contestPhoto2;
            set => this.RaiseAndSetIfChanged(ref _contestPhoto2, value);
        }
        private ImageSource _contestPhoto1;
        public ImageSource ContestPhoto1
        {
            get => _contestPhoto1;
            set => this.RaiseAndSetIfChanged(ref _contestPhoto1, value);
        }
        private ImageSource _contestPhoto3;
        public ImageSource ContestPhoto3
        {
            get => _contestPhoto3;
            set => this.RaiseAndSetIfChanged(ref _contestPhoto3, value);
        }
        /// <summary>
        /// Points at the same PhotoContestDetail that is added to both lists for slot 1, so flag
        /// changes made on list entries are visible through it.
        /// </summary>
        private PhotoContestDetail _contestData1;
        public PhotoContestDetail ContestData1
        {
            get => _contestData1;
            set => this.RaiseAndSetIfChanged(ref _contestData1, value);
        }
        /// <summary>
        /// Reset to false at the start of each load and set true only when slot 1 is built, which
        /// needs imagemaxcount of at least 1.
        /// </summary>
        private bool _contestData1Visible;
        public bool ContestData1Visible
        {
            get => _contestData1Visible;
            set => this.RaiseAndSetIfChanged(ref _contestData1Visible, value);
        }
        private string _contestData1Imagelablename;
        public string ContestData1Imagelablename
        {
            get => _contestData1Imagelablename;
            set => this.RaiseAndSetIfChanged(ref _contestData1Imagelablename, value);
        }
        private string _contestData1Imagelableid;
        public string ContestData1Imagelableid
        {
            get => _contestData1Imagelableid;
            set => this.RaiseAndSetIfChanged(ref _contestData1Imagelableid, value);
        }
        /// <summary>
        /// Copy of the entry's IsDeleteRequired, refreshed by a load and by the edit command.
        /// </summary>
        private bool _contestData1IsDeleteRequired;
        public bool ContestData1IsDeleteRequired
        {
            get => _contestData1IsDeleteRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData1IsDeleteRequired, value);
        }
        private ImageSource _contestData1ContestPhoto;
        public ImageSource ContestData1ContestPhoto
        {
            get => _contestData1ContestPhoto;
            set => this.RaiseAndSetIfChanged(ref _contestData1ContestPhoto, value);
        }
        /// <summary>
        /// Copy of IsReplaceRequired: false for a participated entry until the edit command sets it
        /// true.
        /// </summary>
        private bool _contestData1IsReplaceRequired;
        public bool ContestData1IsReplaceRequired
        {
            get => _contestData1IsReplaceRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData1IsReplaceRequired, value);
        }
        private string _contestData1Photo64;
        public string ContestData1Photo64
        {
            get => _contestData1Photo64;
            set => this.RaiseAndSetIfChanged(ref _contestData1Photo64, value);
        }
        /// <summary>
        /// Slot 2 mirrors slot 1 field for field, filled from the server's image2, imageid2,
        /// imagelabelid2 and imagelabelname2.
        /// </summary>
        private PhotoContestDetail _contestData2;
        public PhotoContestDetail ContestData2
        {
            get => _contestData2;
            set => this.RaiseAndSetIfChanged(ref _contestData2, value);
        }
        private bool _contestData2Visible;
        public bool ContestData2Visible
        {
            get => _contestData2Visible;
            set => this.RaiseAndSetIfChanged(ref _contestData2Visible, value);
        }
        private string _contestData2Imagelablename;
        public string ContestData2Imagelablename
        {
            get => _contestData2Imagelablename;
            set => this.RaiseAndSetIfChanged(ref _contestData2Imagelablename, value);
        }
        private string _contestData2Imagelableid;
        public string ContestData2Imagelableid
        {
            get => _contestData2Imagelableid;
            set => this.RaiseAndSetIfChanged(ref _contestData2Imagelableid, value);
        }
        private bool _contestData2IsDeleteRequired;
        public bool ContestData2IsDeleteRequired
        {
            get => _contestData2IsDeleteRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData2IsDeleteRequired, value);
        }
        private ImageSource _contestData2ContestPhoto;
        public ImageSource ContestData2ContestPhoto
        {
            get => _contestData2ContestPhoto;
            set => this.RaiseAndSetIfChanged(ref _contestData2ContestPhoto, value);
        }
        private bool _contestData2IsReplaceRequired;
        public bool ContestData2IsReplaceRequired
        {
            get => _contestData2IsReplaceRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData2IsReplaceRequired, value);
        }
        private string _contestData2Photo64;
        public string ContestData2Photo64
        {
            get => _contestData2Photo64;
            set => this.RaiseAndSetIfChanged(ref _contestData2Photo64, value);
        }
        /// <summary>
        /// Slot 3 mirrors slot 1, filled from the server's image3, imageid3, imagelabelid3 and
        /// imagelabelname3.
        /// </summary>
        private PhotoContestDetail _contestData3;
        public PhotoContestDetail ContestData3
        {
            get => _contestData3;
            set => this.RaiseAndSetIfChanged(ref _contestData3, value);
        }
        private bool _contestData3Visible;
        public bool ContestData3Visible
        {
            get => _contestData3Visible;
            set => this.RaiseAndSetIfChanged(ref _contestData3Visible, value);
        }
        private string _contestData3Imagelablename;
        public string ContestData3Imagelablename
        {
            get => _contestData3Imagelablename;
            set => this.RaiseAndSetIfChanged(ref _contestData3Imagelablename, value);
        }
        private string _contestData3Imagelableid;
        public string ContestData3Imagelableid
        {
            get => _contestData3Imagelableid;
            set => this.RaiseAndSetIfChanged(ref _contestData3Imagelableid, value);
        }
        private bool _contestData3IsDeleteRequired;
        public bool ContestData3IsDeleteRequired
        {
            get => _contestData3IsDeleteRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData3IsDeleteRequired, value);
        }
        private ImageSource _contestData3ContestPhoto;
        public ImageSource ContestData3ContestPhoto
        {
            get => _contestData3ContestPhoto;
            set => this.RaiseAndSetIfChanged(ref _contestData3ContestPhoto, value);
        }
        private bool _contestData3IsReplaceRequired;
        public bool ContestData3IsReplaceRequired
        {
            get => _contestData3IsReplaceRequired;
            set => this.RaiseAndSetIfChanged(ref _contestData3IsReplaceRequired, value);
        }
        private string _contestData3Photo64;
        public string ContestData3Photo64
        {
            get => _contestData3Photo64;
            set => this.RaiseAndSetIfChanged(ref _contestData3Photo64, value);
        }
       
        /// <summary>
        /// Program code sent with every service call in this class.
        /// </summary>
        public string ProgramCode { get; set; }
        /// <summary>
        /// Contest item passed in at navigation; its id, imagemaxcount, conteststatus and
        /// isparticipated drive the load, and its issubmitted is overwritten from the server on
        /// each successful load.
        /// </summary>
        public EarnHistoryDatas ContestData { get; set; }
        /// <summary>
        /// Built in slot order on each load, so an entry's index here (0, 1 or 2) selects which
        /// numbered request type and ReplaceContest endpoint an upload or delete uses.
        /// </summary>
        public List<PhotoContestDetail> ContestList { get; set; }
        /// <summary>
        /// Set true after any successful upload and never reset here, so later reloads keep the
        /// edit and submit layout even when ContestData.isparticipated still holds the value passed
        /// in at navigation.
        /// </summary>
        public bool isParticipatedFlag { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Stores the inputs, seeds placeholders and the notification badge, then starts the load.
        /// SetUIComponents is async void and not awaited, so the constructor returns while the
        /// request is still running, and the commands are created after the load has begun.
        /// </summary>
        public PromotionContestViewModel(EarnHistoryDatas selectedpromotion, string programcode)
        {
            ProgramCode = programcode;
            ContestData = selectedpromotion;
            PhotoContestList = new ObservableCollection<PhotoContestDetail>();
            ContestList = new List<PhotoContestDetail>();
            isParticipatedFlag = false;
            // A string converts implicitly to a file ImageSource, so these show the bundled
            // placeholder image.
            ContestPhoto2 = "placeholder.jpg";
            ContestPhoto1 = "placeholder.jpg";
            ContestPhoto3 = "placeholder.jpg";
            NotificationCount = AppConstants.NotificationCount.ToString();
            NotificationCountVisible = AppConstants.NotificationCount > 0;
            SetUIComponents();
            // ReactiveCommand.Create is given an action here, so the observable each Execute
            // method returns is dropped; all the work happens in the method body.
            NotificationCommand = ReactiveCommand.Create(() => { ExecuteNotificationCommand(); });
            HelpSupportCommand = ReactiveCommand.Create(() => { ExecuteHelpSupportCommand(); });
            BackRedirectCommand = ReactiveCommand.Create(() => { ExecuteBackRedirectCommand(); });
            EditBtnCommand = ReactiveCommand.Create(() => { ExecuteEditContestCommand(); });
            SubmitContestCommand = ReactiveCommand.Create(() => { ExecuteSubmitContestCommand(); });
        }

        /// <summary>
        /// Rebuilds all slot and button state from the server. It resets the lists and hides every
        /// slot, requests the contest detail, and creates one entry per slot up to imagemaxcount.
        /// It then picks the button layout from ContestData. The button step runs even when the
        /// request fails, using whatever ContestData already holds. Callers never await it.
        /// </summary>
        private async void SetUIComponents()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                // New lists each time, so a reload does not append a second set of slots after the
                // previous ones.
                PhotoContestList = new ObservableCollection<PhotoContestDetail>();
                ContestList = new List<PhotoContestDetail>();
                // All three are hidden first. For example, with imagemaxcount "2" slots 1 and 2
                // become visible again and slot 3 stays hidden.
                ContestData1Visible = ContestData2Visible = ContestData3Visible = false;
                var response = await App.promotionsService.GetContestDetail(ProgramCode, ContestData.id);
                // A null or non-OK response skips building slots, leaving them hidden, and shows
                // no alert.
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    var photocontestdeatil = JsonConvert.DeserializeObject<ContestDataResponse>(response.Content);
                    // When success is false, the same content is parsed again as
                    // ErrorMessageResponse and its error is shown.
                    if (photocontestdeatil.success)
                    {
                        var contestdata = photocontestdeatil.values;
                        SubmittedMessage = contestdata.issubmitted ? contestdata.message : string.Empty;
                        // Written before the loop because each entry's complete flag below reads
                        // ContestData.issubmitted.
                        ContestData.issubmitted = contestdata.issubmitted;
                        // The count comes from the navigation data, not the response. Null or
                        // empty gives 0 and no slots, and text Convert.ToInt32 cannot parse throws
                        // into the catch. Iterations from the fourth on match no branch, so those
                        // entries carry only the shared flags and are still added to both lists.
                        int imagemaxlimit = !String.IsNullOrEmpty(ContestData.imagemaxcount) ? Convert.ToInt32(ContestData.imagemaxcount) : 0;
                        for (int i = 0; i < imagemaxlimit; i++)
                        {
                            var contestphoto = new PhotoContestDetail();
                            contestphoto.contestid = ContestData.id;
                            // Flags come from the navigation data: a participated entry starts
                            // with delete and replace off, and only the edit command turns them
                            // on.
                            contestphoto.participated = ContestData.isparticipated;
                            contestphoto.complete = ContestData.issubmitted;
                            contestphoto.IsReplaceRequired = contestphoto.participated ? false : true;
                            contestphoto.IsDeleteRequired = contestphoto.participated ? false : true;
                            contestphoto.IsEdited = false;
                            if (i == 0)
                            {
                                contestphoto.image = contestdata.image1;
                                contestphoto.imageid = contestdata.imageid1;
                                contestphoto.imagelableid = contestdata.imagelabelid1;
                                contestphoto.imagelablename = contestdata.imagelabelname1;
                                contestphoto.image = !String.IsNullOrEmpty(contestphoto.image) ? ((contestphoto.image.Contains("http:")) ? contestphoto.image.Replace("http:", "https:") : contestphoto.image) : string.Empty;
                                // new Uri throws on a string that is not an absolute URI, which
                                // ends the load in the catch; an empty image falls back to the
                                // placeholder.
                                contestphoto.ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                // Same instance that is added to both lists below, so slot 1 and
                                // list entry 0 share state.
                                ContestData1 = contestphoto;
                                ContestData1Imagelablename = ContestData1.imagelablename;
                                ContestData1Imagelableid = ContestData1.imagelableid;
                                ContestData1IsDeleteRequired = ContestData1.IsDeleteRequired;
                                ContestData1IsReplaceRequired = ContestData1.IsReplaceRequired;
                                // A second ImageSource for the same URI, used by the flat slot
                                // property.
                                ContestData1ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                ContestData1Visible = true;
                            }
                            else if (i == 1)
                            {
                                contestphoto.image = contestdata.image2;
                                contestphoto.imageid = contestdata.imageid2;
                                contestphoto.imagelableid = contestdata.imagelabelid2;
                                contestphoto.imagelablename = contestdata.imagelabelname2;
                                contestphoto.image = !String.IsNullOrEmpty(contestphoto.image) ? ((contestphoto.image.Contains("http:")) ? contestphoto.image.Replace("http:", "https:") : contestphoto.image) : string.Empty;
                                contestphoto.ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                ContestData2 = contestphoto;
                                ContestData2Imagelablename = ContestData2.imagelablename;
                                ContestData2Imagelableid = ContestData2.imagelableid;
                                ContestData2IsDeleteRequired = ContestData2.IsDeleteRequired;
                                ContestData2IsReplaceRequired = ContestData2.IsReplaceRequired;
                                ContestData2ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                ContestData2Visible = true;
                            }
                            else if (i == 2)
                            {
                                contestphoto.image = contestdata.image3;
                                contestphoto.imageid = contestdata.imageid3;
                                contestphoto.imagelableid = contestdata.imagelabelid3;
                                contestphoto.imagelablename = contestdata.imagelabelname3;
                                contestphoto.image = !String.IsNullOrEmpty(contestphoto.image) ? ((contestphoto.image.Contains("http:")) ? contestphoto.image.Replace("http:", "https:") : contestphoto.image) : string.Empty;
                                contestphoto.ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                ContestData3 = contestphoto;
                                ContestData3Imagelablename = ContestData3.imagelablename;
                                ContestData3Imagelableid = ContestData3.imagelableid;
                                ContestData3IsDeleteRequired = ContestData3.IsDeleteRequired;
                                ContestData3IsReplaceRequired = ContestData3.IsReplaceRequired;
                                ContestData3ContestPhoto = !String.IsNullOrEmpty(contestphoto.image) ? ImageSource.FromUri(new Uri(contestphoto.image)) : "placeholder.jpg";
                                ContestData3Visible = true;
                            }
                            // Added in index order, which is the index-to-slot mapping that upload
                            // and delete rely on.
                            ContestList.Add(contestphoto);
                            PhotoContestList.Add(contestphoto);
                        }
                    }
                    else
                    {
                        var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                        if (!errorResponse.success)
                        {
                            UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                        }
                    }
                }
                // ToLower makes the status test case-insensitive, so "Open" and "OPEN" both match.
                // A null conteststatus throws here, and the buttons keep their previous values.
                if (ContestData.conteststatus.ToLower() == "open" && !ContestData.issubmitted)
                {
                    // Participated, in this session or per the navigation data, shows edit and
                    // submit; not yet participated shows only participate.
                    if (isParticipatedFlag || ContestData.isparticipated)
                    {
                        EditBtnVisible = true;
                        SubmitBtnVisible = true;
                        ParticipateBtnVisible = false;
                    }
                    else
                    {
                        EditBtnVisible = false;
                        SubmitBtnVisible = false;
                        ParticipateBtnVisible = true;
                    }
                }
                else
                {
                    // A closed or already submitted contest hides all three buttons.
                    EditBtnVisible = false;
                    SubmitBtnVisible = false;
                    ParticipateBtnVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console. The user sees no alert, and slots and
                // buttons stay as far as the load got.
                Console.WriteLine(ex);
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                // Runs on every path, so the loader shown at the start closes after success,
                // failure or an exception.
                UserDialogs.Instance.HideLoading();
            }
        }

        private async Task SubmitScratchCardWin()
        {

            var response = await App.promotionsService.GetScratchCardWinner(ProgramCode);
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                var scratchcarddata = JsonConvert.DeserializeObject<ScratchCardWinnerResponse>(response.Content);
                if (scratchcarddata.success)
                {
                    bool swipeSuccessful = true;
                    bool swipeAlreadyCompleted = scratchcarddata.values.swipeStatus;
                    bool isWinner = scratchcarddata.values.isWinner;

                    // Scratch once if the swipe was successful
                    if (swipeSuccessful && !swipeAlreadyCompleted)
                    {
                        if(isWinner)
                        {
                            CommunityToolkit.Maui.Views.Popup popup = new ScratchPopup(null, string.Empty, ProgramCode, isWinner, scratchcarddata.values.message);
                            App.Current.MainPage.ShowPopup(popup);
                        }
                        else
                        {
                            CommunityToolkit.Maui.Views.Popup popup = new ScratchPopup(null, string.Empty, ProgramCode, isWinner, scratchcarddata.values.message);
                            App.Current.MainPage.ShowPopup(popup);
                        }
                    }
                }
                else
                {
                    var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                    UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                }
            }

        }
        #endregion Constructor
        /// <summary>
        /// Puts the slots into edit mode: the participate button shows alone, every entry may be
        /// replaced, and an entry may be deleted only when it has an image. The entries placed in
        /// the new collection are the same instances as before, so ContestList and ContestData1..3
        /// see the new flags too. Only the flat slot properties need the copies made below.
        /// </summary>
        private IObservable<Unit> ExecuteEditContestCommand()
        {
            ParticipateBtnVisible = true;
            EditBtnVisible = false;
            SubmitBtnVisible = false;
            // Keeps the old collection so it can be walked while PhotoContestList is replaced.
            var tempdata = PhotoContestList;
            PhotoContestList = new ObservableCollection<PhotoContestDetail>();
            foreach (var item in tempdata)
            {
                var contestphoto = new PhotoContestDetail();
                contestphoto = item;
                // For example, an entry whose image is "" gets IsDeleteRequired false but
                // IsReplaceRequired true.
                contestphoto.IsDeleteRequired = !String.IsNullOrEmpty(item.image) ? true : false;
                contestphoto.IsReplaceRequired = true;
                PhotoContestList.Add(contestphoto);
            }
            // Only slots that the last load built in PhotoContestList are read, so a shorter list
            // limits the slots that are updated.
            int imagemaxlimit = !String.IsNullOrEmpty(ContestData.imagemaxcount) ? Convert.ToInt32(ContestData.imagemaxcount) : 0;
            imagemaxlimit = Math.Min(imagemaxlimit, PhotoContestList.Count);
            // For example, imagemaxcount "3" with two entries gives a limit of 2, so slot 3's flat
            // flags stay as they were.
            if (imagemaxlimit >= 1)
            {
                ContestData1IsDeleteRequired = PhotoContestList[0].IsDeleteRequired;
                ContestData1IsReplaceRequired = PhotoContestList[0].IsReplaceRequired;
            }
            if (imagemaxlimit >= 2)
            {
                ContestData2IsDeleteRequired = PhotoContestList[1].IsDeleteRequired;
                ContestData2IsReplaceRequired = PhotoContestList[1].IsReplaceRequired;
            }
            if (imagemaxlimit >= 3)
            {
                ContestData3IsDeleteRequired = PhotoContestList[2].IsDeleteRequired;
                ContestData3IsReplaceRequired = PhotoContestList[2].IsReplaceRequired;
            }
            // Ignored by the command, which was built from an action.
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Marking the method obsolete keeps the compiler from warning about the obsolete
        /// Device.BeginInvokeOnMainThread used inside it.
        /// </summary>
        [Obsolete]
        private IObservable<Unit> ExecuteSubmitContestCommand()
        {
            // The command returns at once; confirmation, the request and the reload all run later
            // on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Choosing No ends the flow without any request.
                if (await UserDialogs.Instance.ConfirmAsync(AppResources.SubmitContestMessage, "Final Submission", "Yes", "No"))
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading("loading");
                        var response = await App.promotionsService.SubmitContest(ProgramCode, ContestData.id);
                        // A non-OK status skips both the success and the error alert; only the
                        // loader is hidden.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            var terms = JsonConvert.DeserializeObject<PhotoContestSubmission>(response.Content);
                            if (terms.success)
                            {
                                UserDialogs.Instance.Alert("Successfully Submitted", "Success", "Ok");
                                // The reload reads issubmitted from the server, so after a
                                // successful submit it hides all buttons and fills
                                // SubmittedMessage.
                                SetUIComponents();
                            }
                            else
                            {
                                var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                                if (!errorResponse.success)
                                {
                                    UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // The exception is dropped without a message; the finally below hides the
                        // loader as well.
                        UserDialogs.Instance.HideLoading();
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                    
                    
                }
            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Uploads every entry the user changed, one request per entry, then reloads when all of
        /// them succeed. An entry is sent only when it has base64 photo data and IsEdited is true.
        /// Its slot is found by matching imagelableid in ContestList, and that index selects the
        /// numbered request type and endpoint. An entry whose label is not found gets index -1,
        /// matches no branch, and so blocks the final success step. With no edited entries the loop
        /// does not run and only the loader appears.
        /// </summary>
        public async void ParticipatePhotoContest()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                var selectedcontestlist = PhotoContestList.Where(p => p.contestphoto64 != null && p.IsEdited == true).ToList();
                int count = 0;
                int successCount = 0;
                foreach (var selectedcontest in selectedcontestlist)
                {
                    count++;
                    // With duplicate label ids, FirstOrDefault returns the first match, so both
                    // uploads go to that slot.
                    var contestCategory = ContestList.Where(x => x.imagelableid == selectedcontest.imagelableid).FirstOrDefault();
                    var selectedIndex = ContestList.IndexOf(contestCategory);
                    if (selectedIndex == 0)
                    {
                        PhotoContest1 imagedata = new PhotoContest1();
                        imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                        imagedata.image1 = selectedcontest.contestphoto64;//string - in base 64 (png/jpg etc)
                        imagedata.image1delete = false; // (bool)
                        imagedata.imageid1 = "";// (string) - Old image id
                        imagedata.imagelabelid1 = selectedcontest.imagelableid; // Label id (integer)
                        // Needs AppConstants.Profile and its values to be loaded before an upload
                        // starts.
                        imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                        imagedata.programcode = ProgramCode;
                        var response = await App.promotionsService.ReplaceContest1(imagedata);
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                            if (terms.success)
                            {
                                // Switches to the participated layout after this upload alone,
                                // even if a later upload in the same run fails.
                                EditBtnVisible = true;
                                SubmitBtnVisible = true;
                                ParticipateBtnVisible = false;
                                // Keeps later reloads in the participated layout, as described on
                                // the property.
                                isParticipatedFlag = true;
                                successCount++;
                            }
                            else
                            {
                                var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                                // A failed slot shows its own alert and the loop moves on to the
                                // next entry. A non-OK HTTP status shows nothing and simply does
                                // not count as a success.
                                UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                            }
                        }
                    }
                    else if (selectedIndex == 1)
                    {
                        // Same as slot 1, using the fields ending in 2 and ReplaceContest2.
                        PhotoContest2 imagedata = new PhotoContest2();
                        imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                        imagedata.image2 = selectedcontest.contestphoto64;//string - in base 64 (png/jpg etc)
                        imagedata.image2delete = false; // (bool)
                        imagedata.imageid2 = "";// (string) - Old image id
                        imagedata.imagelabelid2 = selectedcontest.imagelableid; // Label id (integer)
                        imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                        imagedata.programcode = ProgramCode;
                        var response = await App.promotionsService.ReplaceContest2(imagedata);
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                            if (terms.success)
                            {
                                EditBtnVisible = true;
                                SubmitBtnVisible = true;
                                ParticipateBtnVisible = false;
                                isParticipatedFlag = true;
                                successCount++;
                            }
                            else
                            {
                                var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                                UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                            }
                        }
                    }
                    else if (selectedIndex == 2)
                    {
                        // Same as slot 1, using the fields ending in 3 and ReplaceContest3.
                        PhotoContest3 imagedata = new PhotoContest3();
                        imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                        imagedata.image3 = selectedcontest.contestphoto64;//string - in base 64 (png/jpg etc)
                        imagedata.image3delete = false; // (bool)
                        imagedata.imageid3 = "";// (string) - Old image id
                        imagedata.imagelabelid3 = selectedcontest.imagelableid; // Label id (integer)
                        imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                        imagedata.programcode = ProgramCode;
                        var response = await App.promotionsService.ReplaceContest3(imagedata);
                        if (response != null && response.StatusCode == HttpStatusCode.OK)
                        {
                            var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                            if (terms.success)
                            {
                                EditBtnVisible = true;
                                SubmitBtnVisible = true;
                                ParticipateBtnVisible = false;
                                isParticipatedFlag = true;
                                successCount++;
                            }
                            else
                            {
                                var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                                UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                            }
                        }
                    }
                    
                    // This fires after the last item only when every upload succeeded, so no
                    // success alert or reload follows an error.
                    if (selectedcontestlist.Count == count && successCount == count)
                    {
                        // For example, two edited entries that both succeed reach count 2 and
                        // successCount 2 on the second pass, so this alert shows once and the
                        // reload follows. If the first of the two fails, successCount ends at 1
                        // and the screen keeps its current slots.
                        UserDialogs.Instance.Alert(AppResources.SuccessContestParticipantMessage, "Success", "Ok");
                        SetUIComponents(); // when user click save after editing
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Deletes the photo in the slot whose label id equals classId. The entry is found in
        /// PhotoContestList and its index in ContestList selects the slot, which works because
        /// after a load both lists hold the same instances. The request sets that slot's delete
        /// flag and sends the stored image id. When no entry matches, the index is -1 and no
        /// request is made.
        /// </summary>
        public async void DeletePhotoContest(string classId)
        {
            try
            {
                UserDialogs.Instance.ShowLoading("loading");
                var selectedcontest = PhotoContestList.Where(p => p.imagelableid == classId).FirstOrDefault();
                var selectedIndex = ContestList.IndexOf(selectedcontest);
                if (selectedIndex == 0)
                {
                    PhotoContest1 imagedata = new PhotoContest1();
                    imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                    imagedata.image1delete = true; // (bool)
                    // The image id stored for this slot by the last load.
                    imagedata.imageid1 = selectedcontest.imageid;// (string) - Old image id
                    imagedata.imagelabelid1 = selectedcontest.imagelableid; // Label id (integer)
                    imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                    imagedata.programcode = ProgramCode;
                    var response = await App.promotionsService.ReplaceContest1(imagedata);
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                        if (terms.success)
                        {
                            // Removed right away; the reload below then rebuilds both lists from
                            // the server.
                            PhotoContestList.Remove(selectedcontest);
                            UserDialogs.Instance.Alert(AppResources.DeleteContestMessage, "Image deleted", "Ok");
                            SetUIComponents(); // When user deletes the photo 
                        }
                        else
                        {
                            var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                            UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                        }
                    }
                }
                else if (selectedIndex == 1)
                {
                    // Same as slot 1, using the fields ending in 2 and ReplaceContest2.
                    PhotoContest2 imagedata = new PhotoContest2();
                    imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                    imagedata.image2delete = true; // (bool)
                    imagedata.imageid2 = selectedcontest.imageid;// (string) - Old image id
                    imagedata.imagelabelid2 = selectedcontest.imagelableid; // Label id (integer)
                    imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                    imagedata.programcode = ProgramCode;
                    var response = await App.promotionsService.ReplaceContest2(imagedata);
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                        if (terms.success)
                        {
                            PhotoContestList.Remove(selectedcontest);
                            UserDialogs.Instance.Alert(AppResources.DeleteContestMessage, "Image deleted", "Ok");
                            SetUIComponents(); // When user deletes the photo 
                        }
                        else
                        {
                            var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                            UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                        }
                    }
                }
                else if (selectedIndex == 2)
                {
                    // Same as slot 1, using the fields ending in 3 and ReplaceContest3.
                    PhotoContest3 imagedata = new PhotoContest3();
                    imagedata.contestid = Convert.ToInt32(selectedcontest.contestid);
                    imagedata.image3delete = true; // (bool)
                    imagedata.imageid3 = selectedcontest.imageid;// (string) - Old image id
                    imagedata.imagelabelid3 = selectedcontest.imagelableid; // Label id (integer)
                    imagedata.paxtoken = AppConstants.Profile.values.paxtoken;
                    imagedata.programcode = ProgramCode;
                    var response = await App.promotionsService.ReplaceContest3(imagedata);
                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                        if (terms.success)
                        {
                            PhotoContestList.Remove(selectedcontest);
                            UserDialogs.Instance.Alert(AppResources.DeleteContestMessage, "Image deleted", "Ok");
                            SetUIComponents(); // When user deletes the photo 
                        }
                        else
                        {
                            var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                            UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Sends a caller-built slot 1 request, filling in only the contest id, token and program
        /// code, and always goes to ReplaceContest1. The delete flag and image ids are whatever the
        /// caller set. Unlike DeletePhotoContest, it shows no loader.
        /// </summary>
        public async void DeletePhotoContest1(PhotoContest1 contest)
        {
            contest.contestid = Convert.ToInt32(ContestData.id);
            contest.paxtoken = AppConstants.Profile.values.paxtoken;
            contest.programcode = ProgramCode;
            var response = await App.promotionsService.ReplaceContest1(contest);
            // A null or non-OK response returns without any message.
            if (response != null && response.StatusCode == HttpStatusCode.OK)
            {
                var terms = JsonConvert.DeserializeObject<TermsSuccess>(response.Content);
                if (terms.success)
                {
                    UserDialogs.Instance.Alert(AppResources.DeleteContestMessage, "Image deleted", "Ok");
                    SetUIComponents(); // When user deletes the photo 
                }
                else
                {
                    var errorResponse = JsonConvert.DeserializeObject<ErrorMessageResponse>(response.Content);
                    UserDialogs.Instance.Alert(errorResponse.error, "Alert", "Ok");
                }
            }
        }
        #region Reactive Commands
        /// <summary>
        /// Pops the current page from the main page's navigation stack on the main thread.
        /// </summary>
        private IObservable<Unit> ExecuteBackRedirectCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PopAsync();
            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Opens ContactUsPage on top of the current page, on the main thread.
        /// </summary>
        private IObservable<Unit> ExecuteHelpSupportCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new ContactUsPage());
            });
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Opens NotificationPage; nothing here updates NotificationCount when the user comes back.
        /// </summary>
        private IObservable<Unit> ExecuteNotificationCommand()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new NotificationPage());
            });
            return Observable.Return(Unit.Default);
        }        
        #endregion Reactive Commands

    }
}
