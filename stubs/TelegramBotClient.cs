// Stands in for the Telegram.Bot 15 members that Program calls, handing them on to Telegram.Bot 22.
using System;
using System.Threading.Tasks;
using Telegram.Bot;
using Telegram.Bot.Args;
using Telegram.Bot.Types;

namespace Telegram.Bot.Types.InputFiles { }

namespace Telegram.Bot.Args
{
    public class MessageEventArgs : EventArgs
    {
        public Message Message { get; set; }
    }
}

namespace AutoMatic_Telegram_Bot
{
    class TelegramBotClient : Telegram.Bot.TelegramBotClient
    {
        public TelegramBotClient(string token) : base(new TelegramBotClientOptions(token, Environment.GetEnvironmentVariable("BOT_API_URL"))) { }
        public new event EventHandler<MessageEventArgs> OnMessage;
        /// <summary>
        /// The update type is ignored, so edited messages also raise OnMessage here, unlike
        /// Telegram.Bot 15's separate OnMessageEdited.
        /// </summary>
        public void StartReceiving() => base.OnMessage += (message, type) =>
        {
            OnMessage?.Invoke(this, new MessageEventArgs { Message = message });
            return Task.CompletedTask;
        };
        public Task<Message> SendTextMessageAsync(ChatId chatId, string text) => this.SendMessage(chatId, text);
    }
}
