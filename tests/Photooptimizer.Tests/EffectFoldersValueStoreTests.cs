using System.IO;
using System.Linq;
using Photooptimizer.classes;
using Xunit;

// Mono's test host has crashed when two test classes loaded their assemblies at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Photooptimizer.Tests
{
	/// <summary>
	/// The stored list of effect folders. Compared as sets: Mono's registry does not keep the
	/// order of a key's values.
	/// </summary>
	public class EffectFoldersValueStoreTests
	{
		private static string[] Folders(int nCount)
		{
			return Enumerable.Range(1, nCount).Select(n => Path.Combine(Path.GetTempPath(), "effects" + n) + Path.DirectorySeparatorChar).ToArray();
		}

		[Fact]
		public void Save_KeepsTheFirstFourFolders_AndALaterSaveDropsTheOthers()
		{
			string[] aFolders = Folders(5);

			EffectFoldersValueStore.save(aFolders);
			Assert.Equal(aFolders.Take(4).OrderBy(s => s), EffectFoldersValueStore.getFolders().OrderBy(s => s));

			EffectFoldersValueStore.save(aFolders.Take(2).ToArray());
			Assert.Equal(aFolders.Take(2).OrderBy(s => s), EffectFoldersValueStore.getFolders().OrderBy(s => s));
		}

		[Fact]
		public void ClearAndSaveOfNull_LeaveTheStoreEmpty()
		{
			EffectFoldersValueStore.save(Folders(3));
			EffectFoldersValueStore.clear();
			Assert.Empty(EffectFoldersValueStore.getFolders());

			EffectFoldersValueStore.save(Folders(3));
			EffectFoldersValueStore.save(null);
			Assert.Empty(EffectFoldersValueStore.getFolders());
		}
	}
}
