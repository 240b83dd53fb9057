using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Grpc.Core;
using Empty = Google.Protobuf.WellKnownTypes.Empty;

namespace Draveza.Services
{
    public static class ServicePayment
    {
        private static readonly string __ServiceName = "draveza.services.ServicePayment";

        [GeneratedCode("grpc_csharp_plugin", null)]
        private static void __Helper_SerializeMessage(IMessage message, SerializationContext context)
        {
            if (message is IBufferMessage)
            {
                context.SetPayloadLength(message.CalculateSize());
                message.WriteTo(context.GetBufferWriter());
                context.Complete();
                return;
            }
            context.Complete(message.ToByteArray());
        }

        [GeneratedCode("grpc_csharp_plugin", null)]
        private static class __Helper_MessageCache<T>
        {
            public static readonly bool IsBufferMessage = typeof(IBufferMessage).GetTypeInfo().IsAssignableFrom(typeof(T));
        }

        [GeneratedCode("grpc_csharp_plugin", null)]
        private static T __Helper_DeserializeMessage<T>(DeserializationContext context, MessageParser<T> parser) where T : IMessage<T>
        {
            if (__Helper_MessageCache<T>.IsBufferMessage)
            {
                return parser.ParseFrom(context.PayloadAsReadOnlySequence());
            }
            return parser.ParseFrom(context.PayloadAsNewBuffer());
        }

        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentType> __Marshaller_draveza_services_PaymentType = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentType.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentBoolMessage> __Marshaller_draveza_services_PaymentBoolMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentBoolMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<Empty> __Marshaller_google_protobuf_Empty = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, Empty.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentOpenResumeMessage> __Marshaller_draveza_services_PaymentOpenResumeMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentOpenResumeMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentDecimalMessage> __Marshaller_draveza_services_PaymentDecimalMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentDecimalMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentStringMessage> __Marshaller_draveza_services_PaymentStringMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentStringMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentTypeListMessage> __Marshaller_draveza_services_PaymentTypeListMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentTypeListMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentMinMaxAmountMessage> __Marshaller_draveza_services_PaymentMinMaxAmountMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentMinMaxAmountMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentStatusMessage> __Marshaller_draveza_services_PaymentStatusMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentStatusMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentInternetNeededMessage> __Marshaller_draveza_services_PaymentInternetNeededMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentInternetNeededMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentTicketMissingMessage> __Marshaller_draveza_services_PaymentTicketMissingMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentTicketMissingMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentTypeMessage> __Marshaller_draveza_services_PaymentTypeMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentTypeMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<SetCounterMessage> __Marshaller_draveza_services_SetCounterMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, SetCounterMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentMoneyInsertedMessage> __Marshaller_draveza_services_PaymentMoneyInsertedMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentMoneyInsertedMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentMessageReceivedMessage> __Marshaller_draveza_services_PaymentMessageReceivedMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentMessageReceivedMessage.Parser));
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Marshaller<PaymentRefusedMessage> __Marshaller_draveza_services_PaymentRefusedMessage = Marshallers.Create(__Helper_SerializeMessage, context => __Helper_DeserializeMessage(context, PaymentRefusedMessage.Parser));

        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentType, PaymentBoolMessage> __Method_ForceOneInitialization = new Method<PaymentType, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "ForceOneInitialization", __Marshaller_draveza_services_PaymentType, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_IsAlive = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "IsAlive", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_IsAvailable = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "IsAvailable", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentOpenResumeMessage, PaymentBoolMessage> __Method_OpenSession = new Method<PaymentOpenResumeMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "OpenSession", __Marshaller_draveza_services_PaymentOpenResumeMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_CloseSession = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "CloseSession", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_SuspendSession = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "SuspendSession", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentOpenResumeMessage, PaymentBoolMessage> __Method_ResumeSession = new Method<PaymentOpenResumeMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "ResumeSession", __Marshaller_draveza_services_PaymentOpenResumeMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentDecimalMessage, PaymentBoolMessage> __Method_Refund = new Method<PaymentDecimalMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "Refund", __Marshaller_draveza_services_PaymentDecimalMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentDecimalMessage> __Method_GetInsertedAmount = new Method<Empty, PaymentDecimalMessage>(MethodType.Unary, __ServiceName, "GetInsertedAmount", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentDecimalMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentStringMessage> __Method_GetConfiguredPaymentDevices = new Method<Empty, PaymentStringMessage>(MethodType.Unary, __ServiceName, "GetConfiguredPaymentDevices", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentStringMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentTypeListMessage> __Method_GetAvailablePaymentDevices = new Method<Empty, PaymentTypeListMessage>(MethodType.Unary, __ServiceName, "GetAvailablePaymentDevices", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentTypeListMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentStringMessage, Empty> __Method_SetLanguage = new Method<PaymentStringMessage, Empty>(MethodType.Unary, __ServiceName, "SetLanguage", __Marshaller_draveza_services_PaymentStringMessage, __Marshaller_google_protobuf_Empty);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentStringMessage, Empty> __Method_SendInfo = new Method<PaymentStringMessage, Empty>(MethodType.Unary, __ServiceName, "SendInfo", __Marshaller_draveza_services_PaymentStringMessage, __Marshaller_google_protobuf_Empty);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentType, PaymentMinMaxAmountMessage> __Method_GetMinMaxAmount = new Method<PaymentType, PaymentMinMaxAmountMessage>(MethodType.Unary, __ServiceName, "GetMinMaxAmount", __Marshaller_draveza_services_PaymentType, __Marshaller_draveza_services_PaymentMinMaxAmountMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentStatusMessage> __Method_GetStatus = new Method<Empty, PaymentStatusMessage>(MethodType.Unary, __ServiceName, "GetStatus", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentStatusMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentInternetNeededMessage, PaymentBoolMessage> __Method_IsInternetNeeded = new Method<PaymentInternetNeededMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "IsInternetNeeded", __Marshaller_draveza_services_PaymentInternetNeededMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentTicketMissingMessage, PaymentBoolMessage> __Method_AskIfTicketMissing = new Method<PaymentTicketMissingMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "AskIfTicketMissing", __Marshaller_draveza_services_PaymentTicketMissingMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentStringMessage> __Method_GetDevices = new Method<Empty, PaymentStringMessage>(MethodType.Unary, __ServiceName, "GetDevices", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentStringMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentDecimalMessage> __Method_GetTotalCounterValue = new Method<Empty, PaymentDecimalMessage>(MethodType.Unary, __ServiceName, "GetTotalCounterValue", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentDecimalMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<PaymentTypeMessage, PaymentDecimalMessage> __Method_GetCounterValue = new Method<PaymentTypeMessage, PaymentDecimalMessage>(MethodType.Unary, __ServiceName, "GetCounterValue", __Marshaller_draveza_services_PaymentTypeMessage, __Marshaller_draveza_services_PaymentDecimalMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<SetCounterMessage, PaymentBoolMessage> __Method_SetCounterValue = new Method<SetCounterMessage, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "SetCounterValue", __Marshaller_draveza_services_SetCounterMessage, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_DisableCounterForOneSession = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "DisableCounterForOneSession", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_CanRefund = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "CanRefund", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentBoolMessage> __Method_CanSessionBeClosed = new Method<Empty, PaymentBoolMessage>(MethodType.Unary, __ServiceName, "CanSessionBeClosed", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentBoolMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentMoneyInsertedMessage> __Method_ListenMoneyInserted = new Method<Empty, PaymentMoneyInsertedMessage>(MethodType.ServerStreaming, __ServiceName, "ListenMoneyInserted", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentMoneyInsertedMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentMessageReceivedMessage> __Method_ListenMessageReceived = new Method<Empty, PaymentMessageReceivedMessage>(MethodType.ServerStreaming, __ServiceName, "ListenMessageReceived", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentMessageReceivedMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentStatusMessage> __Method_ListenStatusChanged = new Method<Empty, PaymentStatusMessage>(MethodType.ServerStreaming, __ServiceName, "ListenStatusChanged", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentStatusMessage);
        [GeneratedCode("grpc_csharp_plugin", null)]
        private static readonly Method<Empty, PaymentRefusedMessage> __Method_ListenPaymentRefused = new Method<Empty, PaymentRefusedMessage>(MethodType.ServerStreaming, __ServiceName, "ListenPaymentRefused", __Marshaller_google_protobuf_Empty, __Marshaller_draveza_services_PaymentRefusedMessage);

        public static ServiceDescriptor Descriptor
        {
            get { return ServicePaymentProtoReflection.Descriptor.Services[0]; }
        }

        [BindServiceMethod(typeof(ServicePayment), "BindService")]
        public abstract class ServicePaymentBase
        {
            private static RpcException Unimplemented()
            {
                return new RpcException(new Status(StatusCode.Unimplemented, ""));
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> ForceOneInitialization(PaymentType request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> IsAlive(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> IsAvailable(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> OpenSession(PaymentOpenResumeMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> CloseSession(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> SuspendSession(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> ResumeSession(PaymentOpenResumeMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> Refund(PaymentDecimalMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentDecimalMessage> GetInsertedAmount(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentStringMessage> GetConfiguredPaymentDevices(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentTypeListMessage> GetAvailablePaymentDevices(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<Empty> SetLanguage(PaymentStringMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<Empty> SendInfo(PaymentStringMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentMinMaxAmountMessage> GetMinMaxAmount(PaymentType request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentStatusMessage> GetStatus(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> IsInternetNeeded(PaymentInternetNeededMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> AskIfTicketMissing(PaymentTicketMissingMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentStringMessage> GetDevices(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentDecimalMessage> GetTotalCounterValue(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentDecimalMessage> GetCounterValue(PaymentTypeMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> SetCounterValue(SetCounterMessage request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> DisableCounterForOneSession(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> CanRefund(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task<PaymentBoolMessage> CanSessionBeClosed(Empty request, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task ListenMoneyInserted(Empty request, IServerStreamWriter<PaymentMoneyInsertedMessage> responseStream, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task ListenMessageReceived(Empty request, IServerStreamWriter<PaymentMessageReceivedMessage> responseStream, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task ListenStatusChanged(Empty request, IServerStreamWriter<PaymentStatusMessage> responseStream, ServerCallContext context) { throw Unimplemented(); }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Task ListenPaymentRefused(Empty request, IServerStreamWriter<PaymentRefusedMessage> responseStream, ServerCallContext context) { throw Unimplemented(); }
        }

        public class ServicePaymentClient : ClientBase<ServicePaymentClient>
        {
            [GeneratedCode("grpc_csharp_plugin", null)]
            public ServicePaymentClient(ChannelBase channel) : base(channel)
            {
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public ServicePaymentClient(CallInvoker callInvoker) : base(callInvoker)
            {
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            protected ServicePaymentClient() : base()
            {
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            protected ServicePaymentClient(ClientBaseConfiguration configuration) : base(configuration)
            {
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage ForceOneInitialization(PaymentType request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ForceOneInitialization(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage ForceOneInitialization(PaymentType request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_ForceOneInitialization, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> ForceOneInitializationAsync(PaymentType request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ForceOneInitializationAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> ForceOneInitializationAsync(PaymentType request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_ForceOneInitialization, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsAlive(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsAlive(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsAlive(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_IsAlive, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsAliveAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsAliveAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsAliveAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_IsAlive, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsAvailable(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsAvailable(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsAvailable(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_IsAvailable, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsAvailableAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsAvailableAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsAvailableAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_IsAvailable, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage OpenSession(PaymentOpenResumeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return OpenSession(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage OpenSession(PaymentOpenResumeMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_OpenSession, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> OpenSessionAsync(PaymentOpenResumeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return OpenSessionAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> OpenSessionAsync(PaymentOpenResumeMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_OpenSession, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CloseSession(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CloseSession(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CloseSession(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_CloseSession, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CloseSessionAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CloseSessionAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CloseSessionAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_CloseSession, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage SuspendSession(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SuspendSession(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage SuspendSession(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_SuspendSession, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> SuspendSessionAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SuspendSessionAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> SuspendSessionAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_SuspendSession, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage ResumeSession(PaymentOpenResumeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ResumeSession(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage ResumeSession(PaymentOpenResumeMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_ResumeSession, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> ResumeSessionAsync(PaymentOpenResumeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ResumeSessionAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> ResumeSessionAsync(PaymentOpenResumeMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_ResumeSession, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage Refund(PaymentDecimalMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return Refund(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage Refund(PaymentDecimalMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_Refund, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> RefundAsync(PaymentDecimalMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return RefundAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> RefundAsync(PaymentDecimalMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_Refund, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetInsertedAmount(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetInsertedAmount(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetInsertedAmount(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetInsertedAmount, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetInsertedAmountAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetInsertedAmountAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetInsertedAmountAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetInsertedAmount, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStringMessage GetConfiguredPaymentDevices(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetConfiguredPaymentDevices(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStringMessage GetConfiguredPaymentDevices(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetConfiguredPaymentDevices, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStringMessage> GetConfiguredPaymentDevicesAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetConfiguredPaymentDevicesAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStringMessage> GetConfiguredPaymentDevicesAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetConfiguredPaymentDevices, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentTypeListMessage GetAvailablePaymentDevices(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetAvailablePaymentDevices(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentTypeListMessage GetAvailablePaymentDevices(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetAvailablePaymentDevices, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentTypeListMessage> GetAvailablePaymentDevicesAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetAvailablePaymentDevicesAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentTypeListMessage> GetAvailablePaymentDevicesAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetAvailablePaymentDevices, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Empty SetLanguage(PaymentStringMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SetLanguage(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Empty SetLanguage(PaymentStringMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_SetLanguage, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<Empty> SetLanguageAsync(PaymentStringMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SetLanguageAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<Empty> SetLanguageAsync(PaymentStringMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_SetLanguage, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Empty SendInfo(PaymentStringMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SendInfo(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual Empty SendInfo(PaymentStringMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_SendInfo, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<Empty> SendInfoAsync(PaymentStringMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SendInfoAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<Empty> SendInfoAsync(PaymentStringMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_SendInfo, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentMinMaxAmountMessage GetMinMaxAmount(PaymentType request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetMinMaxAmount(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentMinMaxAmountMessage GetMinMaxAmount(PaymentType request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetMinMaxAmount, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentMinMaxAmountMessage> GetMinMaxAmountAsync(PaymentType request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetMinMaxAmountAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentMinMaxAmountMessage> GetMinMaxAmountAsync(PaymentType request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetMinMaxAmount, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStatusMessage GetStatus(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetStatus(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStatusMessage GetStatus(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetStatus, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStatusMessage> GetStatusAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetStatusAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStatusMessage> GetStatusAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetStatus, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsInternetNeeded(PaymentInternetNeededMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsInternetNeeded(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage IsInternetNeeded(PaymentInternetNeededMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_IsInternetNeeded, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsInternetNeededAsync(PaymentInternetNeededMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return IsInternetNeededAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> IsInternetNeededAsync(PaymentInternetNeededMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_IsInternetNeeded, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage AskIfTicketMissing(PaymentTicketMissingMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return AskIfTicketMissing(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage AskIfTicketMissing(PaymentTicketMissingMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_AskIfTicketMissing, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> AskIfTicketMissingAsync(PaymentTicketMissingMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return AskIfTicketMissingAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> AskIfTicketMissingAsync(PaymentTicketMissingMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_AskIfTicketMissing, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStringMessage GetDevices(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetDevices(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentStringMessage GetDevices(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetDevices, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStringMessage> GetDevicesAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetDevicesAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentStringMessage> GetDevicesAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetDevices, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetTotalCounterValue(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetTotalCounterValue(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetTotalCounterValue(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetTotalCounterValue, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetTotalCounterValueAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetTotalCounterValueAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetTotalCounterValueAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetTotalCounterValue, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetCounterValue(PaymentTypeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetCounterValue(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentDecimalMessage GetCounterValue(PaymentTypeMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_GetCounterValue, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetCounterValueAsync(PaymentTypeMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return GetCounterValueAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentDecimalMessage> GetCounterValueAsync(PaymentTypeMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_GetCounterValue, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage SetCounterValue(SetCounterMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SetCounterValue(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage SetCounterValue(SetCounterMessage request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_SetCounterValue, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> SetCounterValueAsync(SetCounterMessage request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return SetCounterValueAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> SetCounterValueAsync(SetCounterMessage request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_SetCounterValue, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage DisableCounterForOneSession(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return DisableCounterForOneSession(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage DisableCounterForOneSession(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_DisableCounterForOneSession, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> DisableCounterForOneSessionAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return DisableCounterForOneSessionAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> DisableCounterForOneSessionAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_DisableCounterForOneSession, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CanRefund(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CanRefund(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CanRefund(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_CanRefund, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CanRefundAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CanRefundAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CanRefundAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_CanRefund, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CanSessionBeClosed(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CanSessionBeClosed(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual PaymentBoolMessage CanSessionBeClosed(Empty request, CallOptions options)
            {
                return CallInvoker.BlockingUnaryCall(__Method_CanSessionBeClosed, null, options, request);
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CanSessionBeClosedAsync(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return CanSessionBeClosedAsync(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncUnaryCall<PaymentBoolMessage> CanSessionBeClosedAsync(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncUnaryCall(__Method_CanSessionBeClosed, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentMoneyInsertedMessage> ListenMoneyInserted(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ListenMoneyInserted(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentMoneyInsertedMessage> ListenMoneyInserted(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncServerStreamingCall(__Method_ListenMoneyInserted, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentMessageReceivedMessage> ListenMessageReceived(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ListenMessageReceived(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentMessageReceivedMessage> ListenMessageReceived(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncServerStreamingCall(__Method_ListenMessageReceived, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentStatusMessage> ListenStatusChanged(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ListenStatusChanged(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentStatusMessage> ListenStatusChanged(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncServerStreamingCall(__Method_ListenStatusChanged, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentRefusedMessage> ListenPaymentRefused(Empty request, Metadata headers = null, DateTime? deadline = null, CancellationToken cancellationToken = default)
            {
                return ListenPaymentRefused(request, new CallOptions(headers, deadline, cancellationToken));
            }
            [GeneratedCode("grpc_csharp_plugin", null)]
            public virtual AsyncServerStreamingCall<PaymentRefusedMessage> ListenPaymentRefused(Empty request, CallOptions options)
            {
                return CallInvoker.AsyncServerStreamingCall(__Method_ListenPaymentRefused, null, options, request);
            }

            [GeneratedCode("grpc_csharp_plugin", null)]
            protected override ServicePaymentClient NewInstance(ClientBaseConfiguration configuration)
            {
                return new ServicePaymentClient(configuration);
            }
        }

        [GeneratedCode("grpc_csharp_plugin", null)]
        public static ServerServiceDefinition BindService(ServicePaymentBase serviceImpl)
        {
            return ServerServiceDefinition.CreateBuilder()
                .AddMethod(__Method_ForceOneInitialization, new UnaryServerMethod<PaymentType, PaymentBoolMessage>(serviceImpl.ForceOneInitialization))
                .AddMethod(__Method_IsAlive, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.IsAlive))
                .AddMethod(__Method_IsAvailable, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.IsAvailable))
                .AddMethod(__Method_OpenSession, new UnaryServerMethod<PaymentOpenResumeMessage, PaymentBoolMessage>(serviceImpl.OpenSession))
                .AddMethod(__Method_CloseSession, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CloseSession))
                .AddMethod(__Method_SuspendSession, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.SuspendSession))
                .AddMethod(__Method_ResumeSession, new UnaryServerMethod<PaymentOpenResumeMessage, PaymentBoolMessage>(serviceImpl.ResumeSession))
                .AddMethod(__Method_Refund, new UnaryServerMethod<PaymentDecimalMessage, PaymentBoolMessage>(serviceImpl.Refund))
                .AddMethod(__Method_GetInsertedAmount, new UnaryServerMethod<Empty, PaymentDecimalMessage>(serviceImpl.GetInsertedAmount))
                .AddMethod(__Method_GetConfiguredPaymentDevices, new UnaryServerMethod<Empty, PaymentStringMessage>(serviceImpl.GetConfiguredPaymentDevices))
                .AddMethod(__Method_GetAvailablePaymentDevices, new UnaryServerMethod<Empty, PaymentTypeListMessage>(serviceImpl.GetAvailablePaymentDevices))
                .AddMethod(__Method_SetLanguage, new UnaryServerMethod<PaymentStringMessage, Empty>(serviceImpl.SetLanguage))
                .AddMethod(__Method_SendInfo, new UnaryServerMethod<PaymentStringMessage, Empty>(serviceImpl.SendInfo))
                .AddMethod(__Method_GetMinMaxAmount, new UnaryServerMethod<PaymentType, PaymentMinMaxAmountMessage>(serviceImpl.GetMinMaxAmount))
                .AddMethod(__Method_GetStatus, new UnaryServerMethod<Empty, PaymentStatusMessage>(serviceImpl.GetStatus))
                .AddMethod(__Method_IsInternetNeeded, new UnaryServerMethod<PaymentInternetNeededMessage, PaymentBoolMessage>(serviceImpl.IsInternetNeeded))
                .AddMethod(__Method_AskIfTicketMissing, new UnaryServerMethod<PaymentTicketMissingMessage, PaymentBoolMessage>(serviceImpl.AskIfTicketMissing))
                .AddMethod(__Method_GetDevices, new UnaryServerMethod<Empty, PaymentStringMessage>(serviceImpl.GetDevices))
                .AddMethod(__Method_GetTotalCounterValue, new UnaryServerMethod<Empty, PaymentDecimalMessage>(serviceImpl.GetTotalCounterValue))
                .AddMethod(__Method_GetCounterValue, new UnaryServerMethod<PaymentTypeMessage, PaymentDecimalMessage>(serviceImpl.GetCounterValue))
                .AddMethod(__Method_SetCounterValue, new UnaryServerMethod<SetCounterMessage, PaymentBoolMessage>(serviceImpl.SetCounterValue))
                .AddMethod(__Method_DisableCounterForOneSession, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.DisableCounterForOneSession))
                .AddMethod(__Method_CanRefund, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CanRefund))
                .AddMethod(__Method_CanSessionBeClosed, new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CanSessionBeClosed))
                .AddMethod(__Method_ListenMoneyInserted, new ServerStreamingServerMethod<Empty, PaymentMoneyInsertedMessage>(serviceImpl.ListenMoneyInserted))
                .AddMethod(__Method_ListenMessageReceived, new ServerStreamingServerMethod<Empty, PaymentMessageReceivedMessage>(serviceImpl.ListenMessageReceived))
                .AddMethod(__Method_ListenStatusChanged, new ServerStreamingServerMethod<Empty, PaymentStatusMessage>(serviceImpl.ListenStatusChanged))
                .AddMethod(__Method_ListenPaymentRefused, new ServerStreamingServerMethod<Empty, PaymentRefusedMessage>(serviceImpl.ListenPaymentRefused))
                .Build();
        }

        [GeneratedCode("grpc_csharp_plugin", null)]
        public static void BindService(ServiceBinderBase serviceBinder, ServicePaymentBase serviceImpl)
        {
            serviceBinder.AddMethod(__Method_ForceOneInitialization, serviceImpl == null ? null : new UnaryServerMethod<PaymentType, PaymentBoolMessage>(serviceImpl.ForceOneInitialization));
            serviceBinder.AddMethod(__Method_IsAlive, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.IsAlive));
            serviceBinder.AddMethod(__Method_IsAvailable, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.IsAvailable));
            serviceBinder.AddMethod(__Method_OpenSession, serviceImpl == null ? null : new UnaryServerMethod<PaymentOpenResumeMessage, PaymentBoolMessage>(serviceImpl.OpenSession));
            serviceBinder.AddMethod(__Method_CloseSession, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CloseSession));
            serviceBinder.AddMethod(__Method_SuspendSession, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.SuspendSession));
            serviceBinder.AddMethod(__Method_ResumeSession, serviceImpl == null ? null : new UnaryServerMethod<PaymentOpenResumeMessage, PaymentBoolMessage>(serviceImpl.ResumeSession));
            serviceBinder.AddMethod(__Method_Refund, serviceImpl == null ? null : new UnaryServerMethod<PaymentDecimalMessage, PaymentBoolMessage>(serviceImpl.Refund));
            serviceBinder.AddMethod(__Method_GetInsertedAmount, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentDecimalMessage>(serviceImpl.GetInsertedAmount));
            serviceBinder.AddMethod(__Method_GetConfiguredPaymentDevices, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentStringMessage>(serviceImpl.GetConfiguredPaymentDevices));
            serviceBinder.AddMethod(__Method_GetAvailablePaymentDevices, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentTypeListMessage>(serviceImpl.GetAvailablePaymentDevices));
            serviceBinder.AddMethod(__Method_SetLanguage, serviceImpl == null ? null : new UnaryServerMethod<PaymentStringMessage, Empty>(serviceImpl.SetLanguage));
            serviceBinder.AddMethod(__Method_SendInfo, serviceImpl == null ? null : new UnaryServerMethod<PaymentStringMessage, Empty>(serviceImpl.SendInfo));
            serviceBinder.AddMethod(__Method_GetMinMaxAmount, serviceImpl == null ? null : new UnaryServerMethod<PaymentType, PaymentMinMaxAmountMessage>(serviceImpl.GetMinMaxAmount));
            serviceBinder.AddMethod(__Method_GetStatus, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentStatusMessage>(serviceImpl.GetStatus));
            serviceBinder.AddMethod(__Method_IsInternetNeeded, serviceImpl == null ? null : new UnaryServerMethod<PaymentInternetNeededMessage, PaymentBoolMessage>(serviceImpl.IsInternetNeeded));
            serviceBinder.AddMethod(__Method_AskIfTicketMissing, serviceImpl == null ? null : new UnaryServerMethod<PaymentTicketMissingMessage, PaymentBoolMessage>(serviceImpl.AskIfTicketMissing));
            serviceBinder.AddMethod(__Method_GetDevices, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentStringMessage>(serviceImpl.GetDevices));
            serviceBinder.AddMethod(__Method_GetTotalCounterValue, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentDecimalMessage>(serviceImpl.GetTotalCounterValue));
            serviceBinder.AddMethod(__Method_GetCounterValue, serviceImpl == null ? null : new UnaryServerMethod<PaymentTypeMessage, PaymentDecimalMessage>(serviceImpl.GetCounterValue));
            serviceBinder.AddMethod(__Method_SetCounterValue, serviceImpl == null ? null : new UnaryServerMethod<SetCounterMessage, PaymentBoolMessage>(serviceImpl.SetCounterValue));
            serviceBinder.AddMethod(__Method_DisableCounterForOneSession, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.DisableCounterForOneSession));
            serviceBinder.AddMethod(__Method_CanRefund, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CanRefund));
            serviceBinder.AddMethod(__Method_CanSessionBeClosed, serviceImpl == null ? null : new UnaryServerMethod<Empty, PaymentBoolMessage>(serviceImpl.CanSessionBeClosed));
            serviceBinder.AddMethod(__Method_ListenMoneyInserted, serviceImpl == null ? null : new ServerStreamingServerMethod<Empty, PaymentMoneyInsertedMessage>(serviceImpl.ListenMoneyInserted));
            serviceBinder.AddMethod(__Method_ListenMessageReceived, serviceImpl == null ? null : new ServerStreamingServerMethod<Empty, PaymentMessageReceivedMessage>(serviceImpl.ListenMessageReceived));
            serviceBinder.AddMethod(__Method_ListenStatusChanged, serviceImpl == null ? null : new ServerStreamingServerMethod<Empty, PaymentStatusMessage>(serviceImpl.ListenStatusChanged));
            serviceBinder.AddMethod(__Method_ListenPaymentRefused, serviceImpl == null ? null : new ServerStreamingServerMethod<Empty, PaymentRefusedMessage>(serviceImpl.ListenPaymentRefused));
        }
    }
}
