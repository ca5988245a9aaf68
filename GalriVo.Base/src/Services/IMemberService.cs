/*
 * Declares the member account service: sign-in state, async sign in, sign up and sign out, member
 * lookup, settings and subscription access, and synchronization of settings, subscriptions,
 * devices or everything at once. Each synchronization has a Task method and a void InvokeAsync
 * twin.
 */
using System;
using GalriVo.Base.Data;
using GalriVo.Core.Services;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Services
{
    public interface IMemberService : IService
    {
        bool IsSignedIn { get; }
        Task<bool> SignInAsync();

        Task<bool> SignUpAsync();
        Task<bool> SignOutAsync();

        Task<MemberData> CheckMemberExistsAsync(string inApplicationName, string inUserName, string inCryptedPassword);
        Task<SettingsData> GetSettingsAsync();

        Task<bool> SetSettingsAsync(SettingsData inSettingsData);

        /// <summary>
        /// The Task form takes a token and an IProgress&lt;int&gt; and yields ServiceReturns; the
        /// void twin takes neither, so its caller cannot await it, cancel it, track its progress or
        /// read its result.
        /// </summary>
        Task<ServiceReturns> SynchronizeSettingsAsync(CancellationToken inCancellationToken, IProgress<int> inProgress);
        void InvokeAsyncSynchronizeSettings();

        Task<UserSubscriptionData[]> GetSubscriptionsAsync();

        Task<bool> ChooseSubscriptionsAsync(UserSubscriptionData[] inChosenSubscriptions, UserSubscriptionData[] inReleasedSubscriptions);

        Task<ServiceReturns> SynchronizeSubscriptionsAsync(CancellationToken inCancellationToken, IProgress<int> inProgress);
        void InvokeAsyncSynchronizeSubscriptions();


        Task<ServiceReturns> SynchronizeDevicesAsync(CancellationToken inCancellationToken, IProgress<int> inProgress);
        void InvokeAsyncSynchronizeDevices();
         
        Task<ServiceReturns> SynchronizeAsync(CancellationToken inCancellationToken, IProgress<int> inProgress);
        void InvokeAsyncSynchronize();

    }
}
