/*
 * Each test builds a fresh MenuItemData through Init, calls UpdateEnable with two counts and four
 * booleans, then checks the flags it derives. The tests change one argument at a time to show
 * which flag it drives: the third switches EnableUndo, the fourth switches EnableStore, and when
 * the fifth is false a single selection counts as none.
 */
using System.Collections.Generic;
using Photooptimizer.classes;
using Xunit;

namespace Photooptimizer.Tests
{
	/// <summary>
	/// MenuItemData as MainWindow uses it: Init at start, then UpdateEnable after every add,
	/// remove and selection change.
	/// </summary>
	public class MenuItemDataTests
	{
		private static MenuItemData CreateInitialized()
		{
			MenuItemData data = new MenuItemData();
			data.Init();
			return data;
		}

		[Fact]
		public void OneValidImageSelected_EnablesSingleFileCommands_AndAnnouncesEachFlag()
		{
			MenuItemData data = CreateInitialized();
			// Right after Init, before any UpdateEnable call, the start-screen flag
			// FileNotAvailable is already true.
			Assert.True(data.FileNotAvailable);
			List<string> lstAnnounced = new List<string>();
			// The handler is attached after Init, so only the announcements of the next
			// UpdateEnable call are recorded.
			data.PropertyChanged += (sender, e) => lstAnnounced.Add(e.PropertyName);

			data.UpdateEnable(1, 3, false, false, true, true);

			Assert.True(data.SingleFileSelected);
			Assert.True(data.OneOrMoreFilesSelected);
			Assert.False(data.FileNotAvailable);
			Assert.True(data.SingleFileSelectedMoreAvailable);
			Assert.True(data.AtLeastOneFileAvailable);
			Assert.False(data.EnableStore);
			Assert.False(data.EnableUndo);
			Assert.True(data.WindowEnabled);
			Assert.False(data.FullscreenEnabled);
			// Assert.Equal compares the whole sequence, so each of the nine names must be
			// announced exactly once and in this order.
			Assert.Equal(new[] { "SingleFileSelected", "AtLeastOneFileAvailable", "OneOrMoreFilesSelected", "SingleFileSelectedMoreAvailable",
				"EnableStore", "EnableUndo", "FullscreenEnabled", "WindowEnabled", "FileNotAvailable" }, lstAnnounced);
		}

		[Fact]
		public void OneInvalidImageSelected_KeepsStartScreen_AndSingleFileCommandsOff()
		{
			MenuItemData data = CreateInitialized();

			// With the fifth argument false, the single selection leaves FileNotAvailable true,
			// just as Init left it.
			data.UpdateEnable(1, 2, true, true, false, true);

			Assert.False(data.SingleFileSelected);
			Assert.False(data.OneOrMoreFilesSelected);
			Assert.True(data.FileNotAvailable);
			Assert.False(data.EnableStore);
			Assert.False(data.EnableUndo);
			// Ignores validity: one selected out of two.
			Assert.True(data.SingleFileSelectedMoreAvailable);
		}

		[Fact]
		public void MultiSelection_EnablesMultiFileCommands_AndUndo_WhateverTheValidity()
		{
			MenuItemData data = CreateInitialized();

			// Three of five selected: the single-file flags are off, while EnableUndo and
			// FullscreenEnabled are on even though all four booleans are false.
			data.UpdateEnable(3, 5, false, false, false, false);

			Assert.False(data.SingleFileSelected);
			Assert.True(data.OneOrMoreFilesSelected);
			Assert.False(data.FileNotAvailable);
			Assert.False(data.SingleFileSelectedMoreAvailable);
			Assert.True(data.EnableUndo);
			Assert.False(data.EnableStore);
			Assert.True(data.FullscreenEnabled);
		}

		[Fact]
		public void Undo_NeedsChangesOnTheSingleImage()
		{
			MenuItemData data = CreateInitialized();

			// One image out of one, so SingleFileSelectedMoreAvailable is false because it needs a
			// second image to move to.
			data.UpdateEnable(1, 1, true, false, true, true);
			Assert.True(data.EnableUndo);
			Assert.False(data.SingleFileSelectedMoreAvailable);

			data.UpdateEnable(1, 1, false, false, true, true);
			Assert.False(data.EnableUndo);
		}

		[Fact]
		public void Store_NeedsUnsavedChanges()
		{
			MenuItemData data = CreateInitialized();

			// Only the fourth argument differs between these two calls, so EnableStore follows it.
			data.UpdateEnable(1, 1, true, true, true, true);
			Assert.True(data.EnableStore);

			data.UpdateEnable(1, 1, true, false, true, true);
			Assert.False(data.EnableStore);
		}
	}
}
