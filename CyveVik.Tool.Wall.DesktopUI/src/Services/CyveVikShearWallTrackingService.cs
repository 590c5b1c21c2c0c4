/*
 * Sends usage events from the desktop UI through the analytics client held by the TrackingService
 * base class. BuildInstance has to run first: it turns the given ids into super properties, picks
 * a token and stores the instance that GetInstance returns. The time recorded by
 * TrackSessionStarted is read by TrackSessionEnded, so an end event is only sent after a start in
 * the same instance.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using DorteRen.MPLibrary;
using DorteRen.MPLibrary.Enums;
using DorteRen.MPLibrary.Models;
using CyveVik.Tool.Wall.DesktopUI.Models;
using CyveVik.Tool.Wall.DesktopUI.Models.TrackingModels;

namespace CyveVik.Tool.Wall.DesktopUI.Services
{
	internal class CyveVikShearWallTrackingService : TrackingService
	{
		/// <summary>
		/// Each BuildInstance call replaces this field, and GetInstance returns null until
		/// BuildInstance has run once.
		/// </summary>
		private static CyveVikShearWallTrackingService _instance;
		internal static CyveVikShearWallTrackingService BuildInstance(Guid userId, Guid? companyId=null, Guid? universityId=null, Guid? licenseId=null)
		{
			string userIdString = userId.ToString();
			string? companyIdString=companyId?.ToString();
			SuperProperties superProperties=new SuperProperties(userIdString, companyIdString, licenseId?.ToString(), universityId: universityId?.ToString(), interfaceUsed:InterfaceUsed.DesktopUI);
			string token = "MIXPANEL_TOKEN";
			// Events sent while a debugger is attached use the debug token instead of the regular
			// one.
			if (Debugger.IsAttached)
				token = "MIXPANEL_DEBUG_TOKEN";
			_instance =new CyveVikShearWallTrackingService(token, superProperties);
			return _instance;
		}
		internal static CyveVikShearWallTrackingService GetInstance()
		{
			return _instance;
		}

		private CyveVikShearWallTrackingService(string token, SuperProperties? superProperties = null) : base(token, superProperties)
		{
		}
		/// <summary>
		/// Null until TrackSessionStarted runs; TrackSessionEnded checks it before building its
		/// model.
		/// </summary>
		private DateTime? SessionStarted { get; set; }

		public async Task TrackSessionStarted()
		{
			SessionStarted = DateTime.Now;
			var model = new SessionStartedModel(UpdateService.GetCurrentVersion());
			await _mixPanelClient.TrackAsync($"CyveVik ShearWall session started", model);
		}
		public async Task TrackSessionEnded()
		{
			// Without a recorded start there is no start time for SessionEndedModel, so no end
			// event is sent.
			if (!SessionStarted.HasValue) return;
			var model = new SessionEndedModel(SessionStarted.Value);
			await _mixPanelClient.TrackAsync($"CyveVik ShearWall session ended", model);
		}

		public async Task TrackPDFCreated()
		{
			await _mixPanelClient.TrackAsync($"CyveVik ShearWall PDF printed", new object());
		}

		public async Task TrackExportToCyveVik()
		{
			// This event name has no space in "CyveVikShearWall", unlike the other events;
			// changing it would split the event history in the analytics service.
			await _mixPanelClient.TrackAsync($"CyveVikShearWall export to CyveVik", new object());
		}

		public async Task TrackCopyToClipboard()
		{
			await _mixPanelClient.TrackAsync($"CyveVik ShearWall copy to clipboard", new object());
		}

		public async Task SetUserProfile(User user)
		{
			// Only the user id and user name are passed on; the other three profile fields are
			// null.
			var userProfile = new UserProfile(user.UserId.ToString(), user.UserName, null, null, null);
			await base.SetUserProfile(userProfile);
		}
	}
}
