/*
 * STAND-IN for the native eikonbus library (the message bus under 003's EikonBusDotNet), which cannot be had.
 *
 * What it does: a broker on this machine only. The broker of bus B listens on the Unix domain socket
 * "\0eikonbus-B" (Linux abstract namespace, so nothing is left on disk); it is hosted by the process that calls
 * eikonBusCreateServerEx(B) first. Every process (the host too) connects to it as a client, one connection per
 * bus. A message published on a channel reaches every current subscriber of that channel on that bus, in this
 * or another process, in publish order; old messages are not replayed; payloads are bytes of any size.
 * Callbacks run on the connection's reader thread, never inside a publish.
 *
 * Exports: the eikonBus* functions that Module1 declares (names are UTF-16 char16_t, NULL = default bus), and the
 * flat calls of this stand-in's own ABI: eikonBusPublish, eikonBusSubscribe, eikonBusUnsubscribe, eikonBusRelease.
 * Wire frame: type (1 byte), channel length (4), payload length (4), channel (UTF-16 bytes), payload.
 * Built by 003_CLIWrapper/EikonBusDotNet.csproj: gcc -shared -fPIC -pthread -o libeikonbus.so eikonbus.c
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <stddef.h>
#include <stdio.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <uchar.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
enum { K_SERVER = 1, K_PUBLISHER, K_SUBSCRIBER };               /* handle kinds */
enum { F_SUB = 1, F_UNSUB, F_PUB, F_MSG, F_ACK };                /* frame types */
enum { HDR = 9 };

typedef void (*eb_callback)(const char16_t *channel, const uint8_t *data, int32_t length, void *context);
typedef struct { int kind; } handle;

typedef struct { struct sockaddr_un sa; socklen_t len; } address;

typedef struct out { struct out *next; size_t n; uint8_t b[]; } out;   /* queued frame to one client */
typedef struct chan { struct chan *next; uint32_t clen; int count; uint8_t c[]; } chan;

struct broker;
typedef struct bconn {                                            /* broker side of one client connection */
	struct bconn *next; struct broker *b; int fd, closing;
	pthread_t writer; pthread_cond_t cv; out *head, *tail; chan *chans;
} bconn;
typedef struct broker {
	int kind, lfd, stopping, nconns; pthread_t acceptor;
	pthread_mutex_t mu; pthread_cond_t cv; bconn *conns;
} broker;

typedef struct cconn {                                            /* client connection of this process to a bus */
	struct cconn *next; address a; int fd, dead; pthread_t reader;
	pthread_mutex_t wmu, dmu; unsigned long acks_sent, acks_got;
} cconn;
typedef struct sub {
	struct sub *next; intptr_t id; handle *owner; cconn *c; uint32_t clen; eb_callback cb; void *ctx; uint8_t chan[];
} sub;

static pthread_mutex_t g_mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_cv = PTHREAD_COND_INITIALIZER;            /* acks and dead connections */
static cconn *g_conns;                                            /* live client connections */
static sub *g_subs;
static intptr_t g_next_id;
static int g_inits;

/* ---- helpers ---- */
static size_t u16len(const char16_t *s) { size_t n = 0; while (s && s[n]) n++; return n; }

static address bus_address(const char16_t *bus)
{
	address a; memset(&a, 0, sizeof a);
	a.sa.sun_family = AF_UNIX;
	char *p = a.sa.sun_path + 1, *end = a.sa.sun_path + sizeof a.sa.sun_path - 4;
	p += sprintf(p, "eikonbus-");
	if (!bus) p += sprintf(p, "default");
	for (; bus && *bus && p < end; bus++) {                       /* UTF-16 -> UTF-8, unit by unit */
		unsigned u = *bus;
		if (u < 0x80) *p++ = (char)u;
		else if (u < 0x800) { *p++ = (char)(0xC0 | u >> 6); *p++ = (char)(0x80 | (u & 0x3F)); }
		else { *p++ = (char)(0xE0 | u >> 12); *p++ = (char)(0x80 | (u >> 6 & 0x3F)); *p++ = (char)(0x80 | (u & 0x3F)); }
	}
	a.len = (socklen_t)(offsetof(struct sockaddr_un, sun_path) + (p - a.sa.sun_path));
	return a;
}

static int write_all(int fd, const void *buf, size_t n)
{
	for (const uint8_t *p = buf; n > 0;) {
		ssize_t w = send(fd, p, n, MSG_NOSIGNAL);
		if (w < 0 && errno == EINTR) continue;
		if (w <= 0) return -1;
		p += w; n -= (size_t)w;
	}
	return 0;
}

static int read_all(int fd, void *buf, size_t n)
{
	for (uint8_t *p = buf; n > 0;) {
		ssize_t r = recv(fd, p, n, 0);
		if (r < 0 && errno == EINTR) continue;
		if (r <= 0) return -1;
		p += r; n -= (size_t)r;
	}
	return 0;
}

/* Reads one frame; *body gets channel bytes, two zero bytes (a terminator for char16_t), then the payload. */
static int read_frame(int fd, uint8_t *type, uint32_t *clen, uint32_t *dlen, uint8_t **body)
{
	uint8_t h[HDR];
	if (read_all(fd, h, HDR)) return -1;
	*type = h[0]; memcpy(clen, h + 1, 4); memcpy(dlen, h + 5, 4);
	*body = malloc((size_t)*clen + 2 + *dlen);
	if (!*body) return -1;
	(*body)[*clen] = (*body)[*clen + 1] = 0;
	if (read_all(fd, *body, *clen) || read_all(fd, *body + *clen + 2, *dlen)) { free(*body); return -1; }
	return 0;
}

static out *make_frame(uint8_t type, const void *c, uint32_t clen, const void *d, uint32_t dlen)
{
	out *o = malloc(sizeof(out) + HDR + clen + dlen);
	if (!o) return NULL;
	o->next = NULL; o->n = HDR + (size_t)clen + dlen;
	o->b[0] = type; memcpy(o->b + 1, &clen, 4); memcpy(o->b + 5, &dlen, 4);
	if (clen) memcpy(o->b + HDR, c, clen);
	if (dlen) memcpy(o->b + HDR + clen, d, dlen);
	return o;
}

/* ---- broker (host side) ---- */
static void enqueue(bconn *k, out *o)                             /* b->mu held */
{
	if (!o || k->closing) { free(o); return; }
	if (k->tail) k->tail->next = o; else k->head = o;
	k->tail = o;
	pthread_cond_signal(&k->cv);
}

static chan **find_chan(bconn *k, const uint8_t *c, uint32_t clen)
{
	chan **p = &k->chans;
	while (*p && ((*p)->clen != clen || memcmp((*p)->c, c, clen))) p = &(*p)->next;
	return p;
}

static void *broker_writer(void *arg)
{
	bconn *k = arg; broker *b = k->b;
	pthread_mutex_lock(&b->mu);
	for (;;) {
		while (!k->head && !k->closing) pthread_cond_wait(&k->cv, &b->mu);
		if (k->closing) break;
		out *o = k->head;
		if (!(k->head = o->next)) k->tail = NULL;
		pthread_mutex_unlock(&b->mu);
		if (write_all(k->fd, o->b, o->n)) shutdown(k->fd, SHUT_RDWR);   /* the reader then ends the connection */
		free(o);
		pthread_mutex_lock(&b->mu);
	}
	pthread_mutex_unlock(&b->mu);
	return NULL;
}

static void *broker_reader(void *arg)
{
	bconn *k = arg; broker *b = k->b;
	uint8_t type, *body; uint32_t clen, dlen;
	while (!read_frame(k->fd, &type, &clen, &dlen, &body)) {
		pthread_mutex_lock(&b->mu);
		chan **p = find_chan(k, body, clen);
		if (type == F_SUB) {
			if (!*p && (*p = calloc(1, sizeof(chan) + clen))) { (*p)->clen = clen; memcpy((*p)->c, body, clen); }
			if (*p) (*p)->count++;
			enqueue(k, make_frame(F_ACK, NULL, 0, NULL, 0));
		} else if (type == F_UNSUB && *p && --(*p)->count == 0) {
			chan *dead = *p; *p = dead->next; free(dead);
		} else if (type == F_PUB) {
			for (bconn *t = b->conns; t; t = t->next)
				if (*find_chan(t, body, clen)) enqueue(t, make_frame(F_MSG, body, clen, body + clen + 2, dlen));
		}
		pthread_mutex_unlock(&b->mu);
		free(body);
	}
	pthread_mutex_lock(&b->mu);
	for (bconn **p = &b->conns; *p; p = &(*p)->next) if (*p == k) { *p = k->next; break; }
	k->closing = 1;
	pthread_cond_signal(&k->cv);
	pthread_mutex_unlock(&b->mu);
	pthread_join(k->writer, NULL);
	close(k->fd);
	for (out *o = k->head, *n; o; o = n) { n = o->next; free(o); }
	for (chan *c = k->chans, *n; c; c = n) { n = c->next; free(c); }
	pthread_cond_destroy(&k->cv);
	free(k);
	pthread_mutex_lock(&b->mu);
	b->nconns--;
	pthread_cond_broadcast(&b->cv);
	pthread_mutex_unlock(&b->mu);
	return NULL;
}

static void *broker_acceptor(void *arg)
{
	broker *b = arg;
	for (;;) {
		int fd = accept(b->lfd, NULL, NULL);
		if (fd < 0) { if (errno == EINTR || errno == ECONNABORTED) continue; break; }
		bconn *k = calloc(1, sizeof *k);
		pthread_t reader;
		pthread_mutex_lock(&b->mu);
		if (b->stopping || !k) { pthread_mutex_unlock(&b->mu); close(fd); free(k); continue; }
		k->b = b; k->fd = fd;
		pthread_cond_init(&k->cv, NULL);
		k->next = b->conns; b->conns = k; b->nconns++;
		pthread_create(&k->writer, NULL, broker_writer, k);
		pthread_create(&reader, NULL, broker_reader, k);
		pthread_detach(reader);
		pthread_mutex_unlock(&b->mu);
	}
	return NULL;
}

static void broker_stop(broker *b)
{
	pthread_mutex_lock(&b->mu);
	b->stopping = 1;
	pthread_mutex_unlock(&b->mu);
	shutdown(b->lfd, SHUT_RDWR);                                  /* wakes accept() */
	pthread_join(b->acceptor, NULL);
	close(b->lfd);                                                /* the bus name is free again */
	pthread_mutex_lock(&b->mu);
	for (bconn *k = b->conns; k; k = k->next) shutdown(k->fd, SHUT_RDWR);
	while (b->nconns > 0) pthread_cond_wait(&b->cv, &b->mu);
	pthread_mutex_unlock(&b->mu);
	free(b);
}

/* ---- client side ---- */
static void *client_reader(void *arg)
{
	cconn *c = arg;
	uint8_t type, *body; uint32_t clen, dlen;
	while (!read_frame(c->fd, &type, &clen, &dlen, &body)) {
		if (type == F_ACK) {
			pthread_mutex_lock(&g_mu);
			c->acks_got++;
			pthread_cond_broadcast(&g_cv);
			pthread_mutex_unlock(&g_mu);
		} else if (type == F_MSG) {
			pthread_mutex_lock(&c->dmu);                          /* held while callbacks run (see unsubscribe) */
			for (intptr_t last = 0;;) {                           /* subscriptions in id order, each checked live */
				sub *hit = NULL;
				pthread_mutex_lock(&g_mu);
				for (sub *s = g_subs; s; s = s->next)
					if (s->c == c && s->id > last && s->clen == clen && !memcmp(s->chan, body, clen) && (!hit || s->id < hit->id)) hit = s;
				eb_callback cb = hit ? hit->cb : NULL; void *ctx = hit ? hit->ctx : NULL;
				if (hit) last = hit->id;
				pthread_mutex_unlock(&g_mu);
				if (!cb) break;
				cb((const char16_t *)body, body + clen + 2, (int32_t)dlen, ctx);
			}
			pthread_mutex_unlock(&c->dmu);
		}
		free(body);
	}
	pthread_mutex_lock(&c->wmu);
	pthread_mutex_lock(&g_mu);
	c->dead = 1;
	for (cconn **p = &g_conns; *p; p = &(*p)->next) if (*p == c) { *p = c->next; break; }
	pthread_cond_broadcast(&g_cv);
	pthread_mutex_unlock(&g_mu);
	close(c->fd);
	pthread_mutex_unlock(&c->wmu);
	return NULL;                                                  /* c stays allocated: subscriptions may point at it */
}

static int connect_to(const address *a)
{
	int fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
	if (fd >= 0 && connect(fd, (const struct sockaddr *)&a->sa, a->len) == 0) return fd;
	if (fd >= 0) close(fd);
	return -1;
}

static cconn *get_conn(const char16_t *bus)                       /* g_mu held */
{
	address a = bus_address(bus);
	for (cconn *c = g_conns; c; c = c->next)
		if (c->a.len == a.len && !memcmp(&c->a.sa, &a.sa, a.len)) return c;
	int fd = connect_to(&a);
	cconn *c = fd < 0 ? NULL : calloc(1, sizeof *c);
	if (!c) { if (fd >= 0) close(fd); return NULL; }
	c->a = a; c->fd = fd;
	pthread_mutex_init(&c->wmu, NULL); pthread_mutex_init(&c->dmu, NULL);
	c->next = g_conns; g_conns = c;
	pthread_create(&c->reader, NULL, client_reader, c);
	pthread_detach(c->reader);
	return c;
}

static int send_frame(cconn *c, uint8_t type, const void *ch, uint32_t clen, const void *d, uint32_t dlen, unsigned long *ack)
{
	uint8_t h[HDR] = { type };
	memcpy(h + 1, &clen, 4); memcpy(h + 5, &dlen, 4);
	pthread_mutex_lock(&c->wmu);
	int rc = c->dead || write_all(c->fd, h, HDR) || write_all(c->fd, ch, clen) || (dlen && write_all(c->fd, d, dlen)) ? -1 : 0;
	if (rc == 0 && ack) { pthread_mutex_lock(&g_mu); *ack = ++c->acks_sent; pthread_mutex_unlock(&g_mu); }
	pthread_mutex_unlock(&c->wmu);
	return rc;
}

/* ---- exports declared by Module1 ---- */
EXPORT int eikonBusInitLibrary(const char16_t *busName)
{
	(void)busName;
	pthread_mutex_lock(&g_mu); g_inits++; pthread_mutex_unlock(&g_mu);
	return 0;
}

EXPORT int eikonBusTerminateLibrary(void)                        /* the last one out closes this process's connections */
{
	pthread_mutex_lock(&g_mu);
	if (g_inits > 0 && --g_inits == 0)
		for (cconn *c = g_conns; c; c = c->next) shutdown(c->fd, SHUT_RDWR);
	pthread_mutex_unlock(&g_mu);
	return 0;
}

EXPORT uint8_t eikonBusIsServerRunningEx(const char16_t *busName)
{
	address a = bus_address(busName);
	int fd = connect_to(&a);
	if (fd < 0) return 0;
	close(fd);
	return 1;
}

EXPORT void *eikonBusCreateServerEx(const char16_t *busName)     /* NULL when the bus already has a broker */
{
	address a = bus_address(busName);
	broker *b = calloc(1, sizeof *b);
	if (!b) return NULL;
	b->kind = K_SERVER;
	b->lfd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
	if (b->lfd < 0 || bind(b->lfd, (const struct sockaddr *)&a.sa, a.len) || listen(b->lfd, 64)) {
		if (b->lfd >= 0) close(b->lfd);
		free(b);
		return NULL;
	}
	pthread_mutex_init(&b->mu, NULL); pthread_cond_init(&b->cv, NULL);
	pthread_create(&b->acceptor, NULL, broker_acceptor, b);
	return b;
}

static void *new_handle(int kind) { handle *h = calloc(1, sizeof *h); if (h) h->kind = kind; return h; }
EXPORT void *eikonBusCreatePublisherEx(void) { return new_handle(K_PUBLISHER); }
EXPORT void *eikonBusCreatePublisher(void) { return new_handle(K_PUBLISHER); }
EXPORT void *eikonBusCreateSubscriberEx(void) { return new_handle(K_SUBSCRIBER); }
EXPORT void *eikonBusCreateFreeThreadedSubscriberEx(void) { return new_handle(K_SUBSCRIBER); }

/* ---- this stand-in's flat calls (the original's C++ virtual methods) ---- */
EXPORT int eikonBusPublish(void *publisher, const char16_t *busName, const char16_t *channel, const uint8_t *data, int32_t length)
{
	if (!publisher || !channel || length < 0) return -1;
	pthread_mutex_lock(&g_mu);
	cconn *c = get_conn(busName);
	pthread_mutex_unlock(&g_mu);
	return c ? send_frame(c, F_PUB, channel, (uint32_t)(u16len(channel) * 2), data, (uint32_t)length, NULL) : -1;
}

/* Returns a subscription id (> 0) once the broker has registered it, or 0 when no broker is reachable. */
EXPORT intptr_t eikonBusSubscribe(void *subscriber, const char16_t *busName, const char16_t *channel, eb_callback cb, void *context)
{
	uint32_t clen = (uint32_t)(u16len(channel) * 2);
	if (!subscriber || !channel || !cb) return 0;
	pthread_mutex_lock(&g_mu);
	cconn *c = get_conn(busName);
	sub *s = c ? calloc(1, sizeof(sub) + clen) : NULL;
	if (!s) { pthread_mutex_unlock(&g_mu); return 0; }
	s->id = ++g_next_id; s->owner = subscriber; s->c = c; s->clen = clen; s->cb = cb; s->ctx = context;
	memcpy(s->chan, channel, clen);
	s->next = g_subs; g_subs = s;
	intptr_t id = s->id;
	pthread_mutex_unlock(&g_mu);
	unsigned long ack = 0;
	if (send_frame(c, F_SUB, channel, clen, NULL, 0, &ack) == 0 && !pthread_equal(pthread_self(), c->reader)) {
		pthread_mutex_lock(&g_mu);                                /* on the reader itself the ack can't be read: go on */
		while (!c->dead && c->acks_got < ack) pthread_cond_wait(&g_cv, &g_mu);
		pthread_mutex_unlock(&g_mu);
	}
	return id;
}

/* After it returns no callback of the subscription starts (unless called from that callback's own thread). */
EXPORT void eikonBusUnsubscribe(void *subscriber, intptr_t id)
{
	pthread_mutex_lock(&g_mu);
	sub *s = NULL;
	for (sub **p = &g_subs; *p; p = &(*p)->next)
		if ((*p)->id == id && (*p)->owner == subscriber) { s = *p; *p = s->next; break; }
	pthread_mutex_unlock(&g_mu);
	if (!s) return;
	send_frame(s->c, F_UNSUB, s->chan, s->clen, NULL, 0, NULL);
	if (!pthread_equal(pthread_self(), s->c->reader)) { pthread_mutex_lock(&s->c->dmu); pthread_mutex_unlock(&s->c->dmu); }
	free(s);
}

EXPORT void eikonBusRelease(void *h)
{
	if (!h) return;
	if (((handle *)h)->kind == K_SERVER) { broker_stop(h); return; }
	if (((handle *)h)->kind == K_SUBSCRIBER)
		for (;;) {
			intptr_t id = 0;
			pthread_mutex_lock(&g_mu);
			for (sub *s = g_subs; s; s = s->next) if (s->owner == h) { id = s->id; break; }
			pthread_mutex_unlock(&g_mu);
			if (!id) break;
			eikonBusUnsubscribe(h, id);
		}
	free(h);
}
