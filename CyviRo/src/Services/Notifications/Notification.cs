/*
 * Plain data holder for an id, title, description and delivery time, with no behavior.
 */
using System;

namespace CyviRo.Services.Notifications
{
	public class Notification
	{
		public string Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public DateTime Delivered { get; set; }
	}
}
