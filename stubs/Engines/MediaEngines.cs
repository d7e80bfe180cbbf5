// Stand-ins for the native audio wizard (AudioWizard CAudioWizardCtrl) and video window (VideoWindowLib VideoWindowCtl)
// controls. Audio and video devices are not carried here: no devices are listed, nothing plays or captures, and the
// properties keep the values set. Neither raises events.
using System.Runtime.InteropServices;

namespace Daltalor.StandIns
{
    [Guid("A1B1AE18-9D2A-4861-AC13-52FBCB43BBC7"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class AudioWizardEngine : StandInBase, AudioWizard.IAudioWizardCtrl
    {
        public object GetCaptureDeviceName() { return new object[0]; }
        public object GetPlaybackDeviceName() { return new object[0]; }
        public int GetCaptureEnergy() { return 0; }
        public void StartCapture() { }
        public void StopCapture() { }
        public void StartPlay(string bstrFileName, bool bLoop) { }
        public void StartPlay2(string bstrFileName, bool bLoop, int iVolume) { }
        public void StopPlay() { }
        public void StopPlay2() { }
    }

    [Guid("0504639F-FBD4-4272-B232-AB9B21305617"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class VideoWindowEngine : StandInBase, VideoWindowLib.IVideoWindow
    {
        public int GetVideoWindow() { return 0; }
        public string BgColor { get { return P<string>(); } set { P(value); } }
        public bool IsMenuShown { get { return P<bool>(); } set { P(value); } }
        public bool IsWinless { get { return P<bool>(); } set { P(value); } }
        public bool Paused { get { return P<bool>(); } set { P(value); } }
    }
}
