/*
 * Pairs a NotificationAction value with an integer id; no logic.
 */
using System;

namespace CyviRo.Services.Notifications
{
	public class NotificationResult
	{
		public NotificationAction Action { get; set; }
		public int Id { get; set; }
	}
}
