/*
 * Contract for a portal uploader: it exposes client credentials, scope, callback URL, a maximum
 * image size, an icon and a help topic, and manages albums and photo uploads on a Portal.
 */
using System;
using System.Xml.XPath;

namespace Photooptimizer.wizard {
	/// <summary>
	/// Interface for the Uploader
	/// </summary>
    public interface IUploader {
		string PortalName { get; }
		string ClientID { get; }
		string ClientSecret { get; }
		string ClientScope { get; }
		int MaxImageSize { get; }

		Portal.Album getOrCreateAlbum(Portal.Portal portal, string albumname);
		Peru.Uri UploadPhoto(Portal.Portal portal, Peru.Uri uri, string title, string description, string albumId);
		string CallbackURL { get; }
		Portal.AlbumList getAlbumList(Portal.Portal Portal);

		Uri IconUri { get; }
		string HelpTopic { get; }
    }
}
