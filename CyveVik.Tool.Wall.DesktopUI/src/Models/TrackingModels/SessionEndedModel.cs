/*
 * Holds a session's length, measured at construction from the given start to local now, and sent
 * to Mixpanel as "duration".
 */
using System;

using Mixpanel;

namespace CyveVik.Tool.Wall.DesktopUI.Models.TrackingModels
{
    internal class SessionEndedModel
    {
        public SessionEndedModel(DateTime sessionStarted)
        {
            Duration = DateTime.Now - sessionStarted;
        }

        [MixpanelName("duration")]
        public TimeSpan Duration { get; set; }
    }
}
